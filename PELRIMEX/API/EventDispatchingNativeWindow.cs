using System.Windows.Forms;

namespace PELRIMEX.API
{
    public delegate void WndProcEventHandler(ref Message m, ref bool handled);

    /// <summary>One hidden window that hotkeys register against; every message it gets is raised to EventHandler.</summary>
    public sealed class EventDispatchingNativeWindow : NativeWindow
    {
        private static readonly object Lock = new object();
        private static EventDispatchingNativeWindow _Instance;

        public static EventDispatchingNativeWindow Instance
        {
            get
            {
                lock (Lock)
                {
                    return _Instance ?? (_Instance = new EventDispatchingNativeWindow());
                }
            }
        }

        public event WndProcEventHandler EventHandler;

        private EventDispatchingNativeWindow()
        {
            CreateHandle(new CreateParams { Caption = Str.Empty });
        }

        protected override void WndProc(ref Message m)
        {
            bool handled = false;
            EventHandler?.Invoke(ref m, ref handled);
            if (!handled)
                base.WndProc(ref m);
        }
    }
}
