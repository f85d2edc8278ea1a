namespace SHDocVw
{
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The shell's open windows (IShellWindows). `new ShellWindows()` creates the coclass
    /// ShellWindowsClass. Both interfaces here are called through IDispatch by DispId, so only the
    /// members called need declaring.
    /// </summary>
    [ComImport, Guid("85CB6900-4D95-11CF-960C-0080C7F4EE85"), CoClass(typeof(ShellWindowsClass)), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ShellWindows : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39")]
    public class ShellWindowsClass
    {
    }

    /// <summary>
    /// One shell window (IWebBrowser2); its DispIds are those of IWebBrowser and IWebBrowserApp.
    /// </summary>
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface InternetExplorer
    {
        /// <summary>
        /// The view's automation object; in an Explorer window, the folder view
        /// (Shell32.IShellFolderViewDual2).
        /// </summary>
        [DispId(203)]
        object Document { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(203)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(-515)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-515)] get; }

        /// <summary>
        /// The full path of the window's program (explorer.exe for Explorer windows).
        /// </summary>
        [DispId(400)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(400)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
