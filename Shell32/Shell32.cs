namespace Shell32
{
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

    /// <summary>
    /// These dual interfaces are called through their vtables, so each member must keep its slot
    /// in the Shell type library; a _VtblGap method stands for the undeclared members before it.
    /// TypeIdentifier lets only the declared members be embedded.
    /// </summary>
    [ComImport, DefaultMember("Name"), Guid("FAC32C80-CBE4-11CE-8350-444553540000"), TypeIdentifier]
    public interface FolderItem
    {
        void _VtblGap1_2(); // Application, Parent

        /// <summary>
        /// DispId 0 is the default member and agrees with DefaultMember("Name").
        /// </summary>
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x60020004)]
        string Path { [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        void _VtblGap2_3(); // GetLink, GetFolder, IsLink

        [DispId(0x60020008)]
        bool IsFolder { [DispId(0x60020008), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    [ComImport, Guid("744129E0-CBE5-11CE-8350-444553540000"), TypeIdentifier]
    public interface FolderItems : System.Collections.IEnumerable
    {
        [DispId(0x60020000)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x60020000)] get; }

        void _VtblGap1_3(); // Application, Parent, Item

        /// <summary>
        /// DispId -4 is the standard enumerator id. The custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, which the selection loop walks.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The base of IShellFolderViewDual2. SelectedItems, the one member called, belongs to this
    /// interface in the type library (hence its DispId) but is declared on IShellFolderViewDual2,
    /// so nothing is declared here.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("E7A1AF80-4D96-11CF-960C-0080C7F4EE85")]
    public interface IShellFolderViewDual
    {
    }

    [ComImport, TypeIdentifier, Guid("31C147B6-0ADE-4A3C-B514-DDF932EF6D17")]
    public interface IShellFolderViewDual2 : IShellFolderViewDual
    {
        void _VtblGap1_3(); // Application, Parent, Folder

        /// <summary>
        /// Returns only the items currently selected in the Explorer view.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItems SelectedItems();
    }
}
