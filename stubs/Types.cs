// Stand-in for the native Turbine chart engine (not rebuilt here): the types and natives
// that the compiled part of the engine (src/Module.cs) names, and the chart and
// turbine records the component reaches into.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal struct MFileClass { }
internal struct DataStoreClass { }
internal struct XMLReaderClass { }
internal struct xmltaginfo { }
internal struct llDIRHANDLEW { }
internal struct HINSTANCE__ { }
internal struct HKEY__ { }
internal struct hashentry { }
internal struct MHashClass { }
internal struct datastoreentry { }
internal struct ChartSeriesClass { }
internal struct cc { }
internal struct UIntArrayClass { }
internal struct cg { }
internal struct ChartSeriesArrayClass { }
internal struct ci { }

// The engine's chart record: the fields of src/Module.cs live at fixed offsets
// of the block; the turbine pointer is kept at offset 4900.
internal unsafe struct ChartClass
{
  public fixed byte m_block[5448];
  public int m_trial_mode;
}

internal struct TurbineClass
{
  public int lasterror;
}

internal unsafe partial class Module
{
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* pg([In] MFileClass* p0, [In] uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* ph([In] MFileClass* p0, [In] uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int qa([In] ChartClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* si([In] ChartClass* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern datastoreentry* datastoreFindEntry([In] DataStoreClass* p0, [In] ushort* p1);
}

namespace System.Runtime.CompilerServices
{
  internal sealed class ModuleInitializerAttribute : Attribute { }
}

internal static class WideStrings
{
  // The engine takes and gives wide (UTF-16) strings, as Windows' Marshal.StringToHGlobalAuto
  // makes them; Mono on Unix makes ANSI ones, so the stand-in sets the Windows char size.
  [ModuleInitializer]
  internal static void Init()
  {
    typeof(Marshal).GetField("SystemDefaultCharSize").SetValue(null, 2);
  }
}
