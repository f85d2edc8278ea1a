namespace PELRIMEX.Translate
{
    /// <summary>One translatable text: its ID, the English source and its translation ("" when none).</summary>
    internal class Text
    {
        public int ID;
        public string From;
        public string To = Str.Empty;
    }
}
