/*
 * Gives managed code direct access to a native runtime: the extern declarations bind to native
 * routines, and the method bodies work on native structures through raw pointers at fixed byte
 * offsets. A growable memory file (MFileClass) keeps its current position at offset 0, its size at
 * 4 and its buffer pointer at 28. The mfileWrite methods call pg first and write nothing when it
 * returns null. The array types (UIntArrayClass, cg, ChartSeriesArrayClass, cc) each sit on one
 * such file: the file pointer at offset 0, a base pointer at 4 and an item count at 8, all set up
 * by the init method, which must run before Add, Item or Pop. The chart accessors read and write
 * fields of a ChartClass block, either inline or by forwarding to the chart's TurbineClass, and
 * the datastore getters return pointers into a DataStoreClass's file buffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module
{
	/// <summary>
	/// The extern methods below have no managed body. MethodImplOptions.Unmanaged with PreserveSig
	/// binds each one to native code in the same image and calls it with its native signature, so
	/// the return value comes back unchanged. SuppressUnmanagedCodeSecurity skips the code access
	/// security stack walk on each call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* llMemRealloc([In] void* p0, [In] uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* llMemCopy([In] void* p0, [In] void* p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint llStrLenA([In] sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint llStrLenW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern sbyte llToLowerA([In] sbyte p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void delete([In] void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void vk([In] MFileClass* p0);

	/// <summary>
	/// Copies at most max - 1 units of src and always writes a terminator at dest[i]. For example,
	/// src "hello" with max 4 leaves "hel" and dest[3] = 0. With a null src, or max of 0 or 1, only
	/// dest[0] = 0 is written, so dest must always have room for at least one unit.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public static void llStrCopyMaxW([In] ushort* dest, [In] ushort* src, [In] uint max)
	{
		uint i = 0U;
		if (src != null)
		{
			// i + 1 < max keeps one slot free for the terminator, and the loop also stops at src's
			// own terminator.
			for (; i + 1U < max && src[i] != 0; i++)
			{
				dest[i] = src[i];
			}
		}
		dest[i] = 0;
	}

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SpecialName]
	[SuppressUnmanagedCodeSecurity]
	public static extern MFileClass* vl([In] MFileClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llMemFree([In] void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* llStrDupW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern sbyte* vm([In] MFileClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void vn([In] MFileClass* p0, [In] uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* llStrStrInsensitiveW([In] ushort* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vo([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2, [In] uint p3, [In] ushort* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vp([In] DataStoreClass* p0, [In] ushort* p1, [In] ushort* p2, [In] uint p3, [In] ushort* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint llStrToColorW([In] ushort* p0, [Out] uint* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* vq([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2, [In] uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vr([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrCmpInsensitiveW([In] ushort* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* vs([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vt([In] TurbineClass* p0, [In] ushort* p1, [In] int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llStrCatW([In] ushort* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vu([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vv([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern sbyte* vx([In] MFileClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SpecialName]
	[SuppressUnmanagedCodeSecurity]
	public static extern MFileClass* vl([In] MFileClass* p0, [In] uint p1, [In] uint p2, [In] float p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* @new([In] uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void vy([In] MFileClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int vz([Out] MFileClass* p0, [In] uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void wa([In] MFileClass* p0, [In] uint p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SpecialName]
	[SuppressUnmanagedCodeSecurity]
	public static extern MFileClass* vl([Out] MFileClass* p0, [In] uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llMemCmp([In] void* p0, [In] void* p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrCmpW([In] ushort* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrCmpInsensitiveA([In] sbyte* p0, [In] sbyte* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrCmpA([In] sbyte* p0, [In] sbyte* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void wb([In] MFileClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wc([In] TurbineClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* llEscapeXMLEntityReferencesAllocW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llUnobfuscateMem([In] byte* p0, [In] uint p1, [Out] uint* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* llMemAlloc([In] uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wd([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llStrCatMaxW([In] ushort* p0, [In] ushort* p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* we([In] TurbineClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* wf([In] TurbineClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llIsAbsolutePathW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort llToLowerW([In] ushort p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wg([Out] MFileClass* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wh([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wi([In] TurbineClass* p0, [In] ushort* p1, [In] uint p2, [In] ushort* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wj([In] DataStoreClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llDirCloseW([In] llDIRHANDLEW* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void wk([In] XMLReaderClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrToUIntW([Out] ushort* p0, [Out] uint* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llStrTrimW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* llStrChrW([In] ushort* p0, [In] ushort p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* wl([In] XMLReaderClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern xmltaginfo* wm([In] XMLReaderClass* p0, [In] ushort* p1, [In] ushort* p2, [In] ushort* p3, [In] ushort* p4, [In] int p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wn([In] XMLReaderClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llStrCopyW([In] ushort* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llDirReadW([In] llDIRHANDLEW* p0, [In] ushort* p1, [In] int* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void wo([In] XMLReaderClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llDirOpenW([In] llDIRHANDLEW* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SpecialName]
	[SuppressUnmanagedCodeSecurity]
	public static extern XMLReaderClass* wp([In] XMLReaderClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llWriteToFileBinW([In] ushort* p0, void* p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern sbyte* wq([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* wr([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern sbyte* llEscapeXMLEntityReferencesAllocAW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llSemDelete([In] void** p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llSemUp([In] void** p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llSemDown([In] void** p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llSemCreate([Out] void** p0, [In] uint p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* llStrChrBackW([In] ushort* p0, [In] ushort p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* llStrStrInsensitiveBackW([In] ushort* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrBoolW([In] ushort* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wt([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llUnescapeXMLEntityReferencesW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* wu([In] XMLReaderClass* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llStrToIntW([In] ushort* p0, [Out] int* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int wv([In] XMLReaderClass* p0, [Out] sbyte* p1, [In] int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint llHashStrLowercaseW([In] ushort* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int ww([In] DataStoreClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int DllMain([In] HINSTANCE__* p0, [In] uint p1, void* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void wx([In] TurbineClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* wy([In] TurbineClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort* wz([In] TurbineClass* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xa([In] TurbineClass* p0, [In] ushort* p1, [In] int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xb([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xc([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xd([In] TurbineClass* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xe([In] TurbineClass* p0, [In] ushort* p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xf([In] TurbineClass* p0, [In] int p1, [In] void** p2, [In] uint* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern sbyte* llStrDupAW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xh([In] TurbineClass* p0, [In] ushort* p1, [In] void** p2, [In] uint* p3, [In] int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xi([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2, [In] int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xj([In] TurbineClass* p0, [In] ushort* p1, [In] int p2, [In] void** p3, [In] uint* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __CxxUnregisterExceptionObject([In] void* p0, [In] int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxRegisterExceptionObject([In] void* p0, [In] void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxDetectRethrow([In] void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxExceptionFilter([In] void* p0, [In] void* p1, [In] int p2, void* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xk([In] TurbineClass* p0, [In] ushort* p1, [In] int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xl([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xm([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2, [In] ushort* p3, [In] ushort* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xn([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2, [In] ushort* p3, [In] ushort* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xo([In] TurbineClass* p0, [In] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xp([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xq([In] TurbineClass* p0, [In] int* p1, [In, Out] ushort** p2, [In, Out] ushort** p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int xr([In] TurbineClass* p0, [In] ushort* p1, [In] ushort* p2, [In] ushort* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int llExtractPathW([In] ushort* p0, [Out] ushort* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SpecialName]
	[SuppressUnmanagedCodeSecurity]
	public static extern TurbineClass* xs([Out] TurbineClass* p0, [In] ushort* p1, [In] uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llNormalizePathW([In] ushort* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void llTerminatePathW([In] ushort* p0, [In] ushort p1, [In] int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint RegistryGetValueStringWA([In] HKEY__* p0, [In] sbyte* p1, [In] sbyte* p2, [Out] ushort* p3, [In] uint p4);

	/// <summary>
	/// Offset 0 is the position that the write methods advance and copy to.
	/// </summary>
	public static unsafe int mfileGetPos([In] MFileClass* e)
	{
		return *(int*)e;
	}

	/// <summary>
	/// Appends len bytes at the current position and returns len, or 0 when pg returns null, in
	/// which case position and size stay unchanged.
	/// </summary>
	public static unsafe int mfileWrite([In] MFileClass* e, [In] void* buf, [In] uint len)
	{
		if (pg(e, len) == null)
		{
			return 0;
		}
		// The destination is the buffer pointer stored at offset 28 plus the position, so the copy
		// lands exactly where the position points.
		llMemCopy(*(byte**)((byte*)e + 28) + *(int*)e, buf, len);
		*(int*)e += (int)len;
		uint pos = (uint)(*(int*)e);
		// The size at offset 4 only grows. A write inside existing data leaves it alone: with size
		// 20 and position 4, writing 8 bytes moves the position to 12 and size stays 20.
		if (pos > (uint)(*(int*)((byte*)e + 4)))
		{
			*(int*)((byte*)e + 4) = (int)pos;
		}
		return (int)len;
	}

	/// <summary>
	/// Writes len bytes at absolute offset start, extending the file when start lies past the
	/// current size. It returns len, or 0 if a pg call returns null.
	/// </summary>
	public static unsafe int mfileWriteAt([In] MFileClass* e, [In] uint start, [In] void* buf, [In] uint len)
	{
		uint size = (uint)(*(int*)((byte*)e + 4));
		// For a gap, the position is first moved to the end and pg is asked for the gap plus len.
		// Example: size 8, start 12, len 4 calls pg(e, 8) at position 8; then position 12 and a
		// second pg(e, 4) follow, the copy lands at bytes 12–15 and size becomes 16.
		if (start > size)
		{
			*(int*)e = (int)size;
			if (pg(e, start - size + len) == null)
			{
				return 0;
			}
		}
		*(int*)e = (int)start;
		int result;
		// Runs in both cases, after the position has been set to start, so the check covers the
		// actual write window.
		if (pg(e, len) == null)
		{
			result = 0;
		}
		else
		{
			llMemCopy(*(byte**)((byte*)e + 28) + *(int*)e, buf, len);
			*(int*)e += (int)len;
			uint pos = (uint)(*(int*)e);
			if (pos > (uint)(*(int*)((byte*)e + 4)))
			{
				*(int*)((byte*)e + 4) = (int)pos;
			}
			result = (int)len;
		}
		return result;
	}

	/// <summary>
	/// Writes llStrLenA(str) bytes of str at the position and returns that count, or 0 when pg
	/// returns null.
	/// </summary>
	public static unsafe int mfileWriteStrA([In] MFileClass* e, [In] sbyte* str)
	{
		uint len = llStrLenA(str);
		int result;
		if (pg(e, len) == null)
		{
			result = 0;
		}
		else
		{
			llMemCopy(*(byte**)((byte*)e + 28) + *(int*)e, (void*)str, len);
			*(int*)e += (int)len;
			uint pos = (uint)(*(int*)e);
			if (pos > (uint)(*(int*)((byte*)e + 4)))
			{
				*(int*)((byte*)e + 4) = (int)pos;
			}
			result = (int)len;
		}
		return result;
	}

	public static unsafe int mfileWriteStrW([In] MFileClass* e, [In] ushort* str)
	{
		// Shifting by one turns the UTF-16 unit count into bytes; a 5-unit string writes 10 bytes.
		uint len = llStrLenW(str) << 1;
		int result;
		if (pg(e, len) == null)
		{
			result = 0;
		}
		else
		{
			llMemCopy(*(byte**)((byte*)e + 28) + *(int*)e, (void*)str, len);
			*(int*)e += (int)len;
			uint pos = (uint)(*(int*)e);
			if (pos > (uint)(*(int*)((byte*)e + 4)))
			{
				*(int*)((byte*)e + 4) = (int)pos;
			}
			result = (int)len;
		}
		return result;
	}

	/// <summary>
	/// Byte-wise ELF-style hash over size bytes; size 0 returns 0. Example with bytes 97, 98: after
	/// the first byte hash is 97; after the second it is 97 * 16 + 98 = 1650. No high bits are set,
	/// so 1650 is returned.
	/// </summary>
	public static unsafe uint elfHash([In] byte* data, [In] uint size)
	{
		uint hash = 0U;
		if (size != 0U)
		{
			uint high;
			for (uint left = size; left > 0U; left -= 1U)
			{
				hash = hash * 16U + (uint)(*data);
				data++;
				// 4026531840 masks the top four bits. When any are set they are folded down into
				// bits 4–7 and then cleared, which keeps hash below 2^28 before the next multiply
				// by 16.
				high = (hash & 4026531840U);
				if (high != 0U)
				{
					hash ^= high >> 24;
				}
				hash &= ~high;
			}
		}
		return hash;
	}

	/// <summary>
	/// Same steps as elfHash, but each byte first passes through llToLowerA, so inputs that differ
	/// only in what that function maps to the same byte hash equally.
	/// </summary>
	public static unsafe uint elfHashInsensitive([In] byte* data, [In] uint size)
	{
		uint hash = 0U;
		if (size != 0U)
		{
			uint high;
			for (uint left = size; left > 0U; left -= 1U)
			{
				hash = (uint)llToLowerA((sbyte)(*data)) + hash * 16U;
				data++;
				high = (hash & 4026531840U);
				if (high != 0U)
				{
					hash ^= high >> 24;
				}
				hash &= ~high;
			}
		}
		return hash;
	}

	/// <summary>
	/// Frees the heap blocks owned by the entries of an MHashClass. It only acts when the int at
	/// offset 24 is nonzero, and it walks the entry table pointed to at offset 8.
	/// </summary>
	public static unsafe void mhashFreeEntries([In] MHashClass* e)
	{
		if (*(int*)((byte*)e + 24) != 0)
		{
			hashentry* entries = *(hashentry**)((byte*)e + 8);
			uint num = (uint)(*(int*)((byte*)e + 16));
			uint num2 = (uint)(*(int*)((byte*)e + 12));
			uint count;
			// The larger of the two counts at offsets 16 and 12 sets how many records are visited.
			// With 10 and 7, ten records are checked.
			if (num > num2)
			{
				count = num;
			}
			else
			{
				count = num2;
			}
			if (0U < count)
			{
				// Records are 12 bytes apart. Starting 4 bytes in puts entry at each record's
				// pointer field, so entry + 4 is the record's marker field.
				hashentry* entry = (hashentry*)((byte*)entries + 4);
				for (uint left = count; left > 0U; left -= 1U)
				{
					// A marker of -2 skips the record. Otherwise a nonzero pointer is released
					// with llMemFree; a zero pointer is left alone.
					if (*(int*)((byte*)entry + 4) != -2)
					{
						uint value = (uint)(*(int*)entry);
						if (value != 0U)
						{
							llMemFree((void*)value);
						}
					}
					entry = (hashentry*)((byte*)entry + 12);
				}
			}
		}
	}

	/// <summary>
	/// Calls vk on e, then releases the block itself with delete only when bit 0 of flags is set.
	/// It returns e either way, so the caller can tell which case applied only from the flags it
	/// passed.
	/// </summary>
	public static unsafe void* mfileDestroy([In] MFileClass* e, [In] uint flags)
	{
		vk(e);
		if ((flags & 1U) != 0U)
		{
			delete(e);
		}
		return e;
	}

	/// <summary>
	/// The DataStoreClass is found 4616 + 4204 = 8820 bytes into the chart's TurbineClass. The two
	/// strings at chart offsets 4724 and 4620, the row index and label go to vp, and its int result
	/// is cut to sbyte.
	/// </summary>
	public static unsafe sbyte qn(ChartClass* e, ushort rowIndex, ushort* label)
	{
		return (sbyte)vp((DataStoreClass*)((byte*)*(TurbineClass**)((byte*)e + TURBINE_OFFSET) + 4616 + 4204), (ushort*)((byte*)e + 4724), (ushort*)((byte*)e + 4620), (uint)rowIndex, label);
	}

	/// <summary>
	/// A limit of 10 keeps at most 9 units of color plus the terminator.
	/// </summary>
	public static unsafe sbyte rc_chart_set_frame_color(ChartClass* e, ushort* color)
	{
		llStrCopyMaxW((ushort*)((byte*)e + FRAME_COLOR_OFFSET), color, 10U);
		return 1;
	}

	/// <summary>
	/// Returns qa's result unchanged.
	/// </summary>
	public static unsafe int rh(ChartClass* e)
	{
		return qa(e);
	}

	/// <summary>
	/// Returns the flow value at offset 4928: 118 after rc_chart_set_vertical, 104 after
	/// rc_chart_set_horizontal, or whatever the block held before either ran.
	/// </summary>
	public static unsafe ushort rc_chart_get_flow(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 4928);
	}

	public static unsafe sbyte rc_chart_set_vertical(ChartClass* e)
	{
		*(ushort*)((byte*)e + 4928) = 118;
		return 1;
	}

	public static unsafe sbyte rc_chart_set_horizontal(ChartClass* e)
	{
		*(ushort*)((byte*)e + 4928) = 104;
		return 1;
	}

	/// <summary>
	/// Passes the chart's turbine and the same two inline strings as qn (offsets 4724 and 4620) to
	/// vq, along with the row index, and returns vq's pointer as is.
	/// </summary>
	public static unsafe ushort* ro(ChartClass* e, ushort rowIndex)
	{
		return vq(*(TurbineClass**)((byte*)e + TURBINE_OFFSET), (ushort*)((byte*)e + 4724), (ushort*)((byte*)e + 4620), (uint)rowIndex);
	}

	/// <summary>
	/// Reads the int at offset 4840 and keeps only its low 16 bits.
	/// </summary>
	public static unsafe ushort rs(ChartClass* e)
	{
		return (ushort)(*(int*)((byte*)e + 4840));
	}

	/// <summary>
	/// Negative results from vr map to 0; other values are cut to 16 bits.
	/// </summary>
	public static unsafe ushort rt(ChartClass* e)
	{
		int num = vr(*(TurbineClass**)((byte*)e + TURBINE_OFFSET), (ushort*)((byte*)e + 4724));
		if (num < 0)
		{
			return 0;
		}
		return (ushort)num;
	}

	/// <summary>
	/// Display is a single byte at 3212, read back by rc_chart_get_display.
	/// </summary>
	public static unsafe sbyte rc_chart_set_display(ChartClass* e, byte value)
	{
		*((byte*)e + 3212) = value;
		return 1;
	}

	/// <summary>
	/// Replaces the string owned at offset 4828. Any old block is freed first, then a fresh
	/// llStrDupW copy is stored, so the chart owns its copy and the caller keeps value.
	/// </summary>
	public static unsafe sbyte rv(ChartClass* e, ushort* value)
	{
		uint old = (uint)(*(int*)((byte*)e + 4828));
		if (old != 0U)
		{
			llMemFree((void*)old);
		}
		*(ushort**)((byte*)e + 4828) = llStrDupW(value);
		return 1;
	}

	/// <summary>
	/// Up to 127 units are kept, plus the terminator.
	/// </summary>
	public static unsafe sbyte rc_chart_set_text_font(ChartClass* e, ushort* value)
	{
		llStrCopyMaxW((ushort*)((byte*)e + TEXT_FONT_OFFSET), value, 128U);
		return 1;
	}

	/// <summary>
	/// The int at 4616 sits directly after the text size at 4614, and both are plain stores with no
	/// range check.
	/// </summary>
	public static unsafe int rc_chart_get_text_style(ChartClass* e)
	{
		return *(int*)((byte*)e + 4616);
	}

	public static unsafe sbyte rc_chart_set_text_style(ChartClass* e, int style)
	{
		*(int*)((byte*)e + 4616) = style;
		return 1;
	}

	public static unsafe sbyte rc_chart_set_text_size(ChartClass* e, ushort value)
	{
		*(ushort*)((byte*)e + 4614) = value;
		return 1;
	}

	public static unsafe ushort rc_chart_get_text_size(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 4614);
	}

	public static unsafe byte rc_chart_get_display(ChartClass* e)
	{
		return *((byte*)e + 3212);
	}

	/// <summary>
	/// Returns the pointer rv stores, without copying; the chart still owns it and a later rv call
	/// frees it.
	/// </summary>
	public static unsafe ushort* sh(ChartClass* e)
	{
		return *(ushort**)((byte*)e + 4828);
	}

	/// <summary>
	/// Same ownership as rv but on the pointer at offset 3220, filled with an llStrDupW copy of
	/// whatever si returns for value.
	/// </summary>
	public static unsafe sbyte sk(ChartClass* e, int value)
	{
		uint old = (uint)(*(int*)((byte*)e + 3220));
		if (old != 0U)
		{
			llMemFree((void*)old);
		}
		*(ushort**)((byte*)e + 3220) = llStrDupW(si(e, value));
		return 1;
	}

	/// <summary>
	/// The int at 4276 marks precision as defined, and the value goes to 4280. Undef only clears
	/// the mark, so the old value stays in memory but is hidden.
	/// </summary>
	public static unsafe sbyte rc_chart_set_axes_precision(ChartClass* e, ushort value)
	{
		*(int*)((byte*)e + 4276) = 1;
		*(ushort*)((byte*)e + 4280) = value;
		return 1;
	}

	public static unsafe sbyte rc_chart_undef_axes_precision(ChartClass* e)
	{
		*(int*)((byte*)e + 4276) = 0;
		return 1;
	}

	/// <summary>
	/// Returns -1 while precision is undefined; otherwise it returns the stored value.
	/// </summary>
	public static unsafe short rc_chart_get_axes_precision(ChartClass* e)
	{
		if (*(int*)((byte*)e + 4276) != 0)
		{
			return (short)(*(ushort*)((byte*)e + 4280));
		}
		return -1;
	}

	/// <summary>
	/// Prefix and suffix are 65-unit inline buffers (130 bytes): the prefix at 5056 ends where the
	/// suffix at 5186 begins, and the decimal separator follows at 5316. Each keeps at most 64
	/// units.
	/// </summary>
	public static unsafe sbyte rc_chart_set_value_prefix(ChartClass* e, ushort* value)
	{
		llStrCopyMaxW((ushort*)((byte*)e + 5056), value, 65U);
		return 1;
	}

	public static unsafe ushort* rc_chart_get_value_prefix(ChartClass* e)
	{
		return (ushort*)((byte*)e + 5056);
	}

	public static unsafe sbyte rc_chart_set_value_suffix(ChartClass* e, ushort* value)
	{
		llStrCopyMaxW((ushort*)((byte*)e + 5186), value, 65U);
		return 1;
	}

	public static unsafe ushort* rc_chart_get_value_suffix(ChartClass* e)
	{
		return (ushort*)((byte*)e + 5186);
	}

	/// <summary>
	/// The separators are single UTF-16 units at 5316 and 5318.
	/// </summary>
	public static unsafe sbyte rc_chart_set_value_decimal_sep(ChartClass* e, ushort value)
	{
		*(ushort*)((byte*)e + 5316) = value;
		return 1;
	}

	public static unsafe ushort rc_chart_get_value_decimal_sep(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 5316);
	}

	public static unsafe sbyte rc_chart_set_value_thousand_sep(ChartClass* e, ushort value)
	{
		*(ushort*)((byte*)e + 5318) = value;
		return 1;
	}

	public static unsafe ushort rc_chart_get_value_thousand_sep(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 5318);
	}

	public static unsafe sbyte rc_chart_set_horizontal_label_title_angle(ChartClass* e, ushort value)
	{
		*(ushort*)((byte*)e + 4354) = value;
		return 1;
	}

	public static unsafe ushort rc_chart_get_horizontal_label_title_angle(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 4354);
	}

	public static unsafe sbyte rc_chart_set_vertical_label_title_angle(ChartClass* e, ushort value)
	{
		*(ushort*)((byte*)e + 4356) = value;
		return 1;
	}

	public static unsafe ushort rc_chart_get_vertical_label_title_angle(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 4356);
	}

	/// <summary>
	/// Stores the speed in the chart block at 4352, next to the two title angles at 4354 and 4356,
	/// not in the turbine.
	/// </summary>
	public static unsafe sbyte rc_turbine_set_anim_speed(ChartClass* e, ushort value)
	{
		*(ushort*)((byte*)e + 4352) = value;
		return 1;
	}

	public static unsafe ushort rc_turbine_get_anim_speed(ChartClass* e)
	{
		return *(ushort*)((byte*)e + 4352);
	}

	/// <summary>
	/// Looks varName up through the chart's turbine with vs and returns the result untouched.
	/// </summary>
	public static unsafe ushort* tk(ChartClass* e, [In] ushort* varName)
	{
		return vs(*(TurbineClass**)((byte*)e + TURBINE_OFFSET), varName);
	}

	/// <summary>
	/// Returns the address of an inline buffer at offset 3224, not a copy.
	/// </summary>
	public static unsafe ushort* tm(ChartClass* e)
	{
		return (ushort*)((byte*)e + 3224);
	}

	/// <summary>
	/// A nonzero override at 4264 or 4268 wins over the stored width or height; zero falls back.
	/// Example: override width 0 and stored width 800 gives *width = 800.
	/// </summary>
	public static unsafe void rc_chart_get_size(ChartClass* e, uint* width, uint* height)
	{
		uint num = (uint)(*(int*)((byte*)e + 4264));
		if (num != 0U)
		{
			*width = num;
		}
		else
		{
			*width = *(uint*)((byte*)e + WIDTH_OFFSET);
		}
		uint num2 = (uint)(*(int*)((byte*)e + 4268));
		if (num2 != 0U)
		{
			*height = num2;
			return;
		}
		*height = *(uint*)((byte*)e + HEIGHT_OFFSET);
	}

	public static unsafe ushort rc_chart_get_width(ChartClass* e)
	{
		return (ushort)(*(int*)((byte*)e + WIDTH_OFFSET));
	}

	public static unsafe ushort rc_chart_get_height(ChartClass* e)
	{
		return (ushort)(*(int*)((byte*)e + HEIGHT_OFFSET));
	}

	/// <summary>
	/// Three-level fallback: media width at 4344, then the override at 4264, then the stored width,
	/// each taken only when nonzero and cut to 16 bits. With 0, 640 and 800 the result is 640.
	/// </summary>
	public static unsafe ushort rc_chart_get_media_width(ChartClass* e)
	{
		ushort result;
		uint num = (uint)(*(int*)((byte*)e + 4344));
		uint num2;
		if (num != 0U)
		{
			result = (ushort)num;
		}
		else
		{
			num2 = (uint)(*(int*)((byte*)e + 4264));
			if (num2 != 0U)
			{
				result = (ushort)num2;
			}
			else
			{
				result = (ushort)(*(int*)((byte*)e + WIDTH_OFFSET));
			}
		}
		return result;
	}

	/// <summary>
	/// Same fallback for height, using 4348, then 4268, then HEIGHT_OFFSET.
	/// </summary>
	public static unsafe ushort rc_chart_get_media_height(ChartClass* e)
	{
		ushort result;
		uint num = (uint)(*(int*)((byte*)e + 4348));
		uint num2;
		if (num != 0U)
		{
			result = (ushort)num;
		}
		else
		{
			num2 = (uint)(*(int*)((byte*)e + 4268));
			if (num2 != 0U)
			{
				result = (ushort)num2;
			}
			else
			{
				result = (ushort)(*(int*)((byte*)e + HEIGHT_OFFSET));
			}
		}
		return result;
	}

	/// <summary>
	/// The URL buffer at 2168 holds 520 units, so at most 519 are kept. A null location stores an
	/// empty string.
	/// </summary>
	public static unsafe void rc_chart_set_audio_url(ChartClass* e, [In] ushort* location)
	{
		if (location != null)
		{
			llStrCopyMaxW((ushort*)((byte*)e + 2168), location, 520U);
			return;
		}
		*(ushort*)((byte*)e + 2168) = 0;
	}

	/// <summary>
	/// Stored as given at 3208, right after the URL buffer ends (2168 + 1040 bytes).
	/// </summary>
	public static unsafe void rc_chart_set_audio_autostart(ChartClass* e, [In] int autoStart)
	{
		*(int*)((byte*)e + 3208) = autoStart;
	}

	/// <summary>
	/// Angle and depth share the defined flag at 4300, so setting either marks both as defined, and
	/// rc_chart_undef_3d hides both.
	/// </summary>
	public static unsafe sbyte rc_chart_set_3d_angle(ChartClass* e, int value)
	{
		*(int*)((byte*)e + 4300) = 1;
		*(int*)((byte*)e + 4304) = value;
		return 1;
	}

	public static unsafe sbyte rc_chart_set_3d_depth(ChartClass* e, int value)
	{
		*(int*)((byte*)e + 4300) = 1;
		*(int*)((byte*)e + 4308) = value;
		return 1;
	}

	public static unsafe sbyte rc_chart_undef_3d(ChartClass* e)
	{
		*(int*)((byte*)e + 4300) = 0;
		return 1;
	}

	/// <summary>
	/// Min and max have separate defined flags (4284 and 4292) so each can be cleared alone.
	/// </summary>
	public static unsafe sbyte rc_chart_set_axes_min(ChartClass* e, int value)
	{
		*(int*)((byte*)e + 4284) = 1;
		*(int*)((byte*)e + 4288) = value;
		return 1;
	}

	public static unsafe sbyte rc_chart_set_axes_max(ChartClass* e, int value)
	{
		*(int*)((byte*)e + 4292) = 1;
		*(int*)((byte*)e + 4296) = value;
		return 1;
	}

	public static unsafe sbyte rc_chart_undef_axes_min(ChartClass* e)
	{
		*(int*)((byte*)e + 4284) = 0;
		return 1;
	}

	public static unsafe sbyte rc_chart_undef_axes_max(ChartClass* e)
	{
		*(int*)((byte*)e + 4292) = 0;
		return 1;
	}

	/// <summary>
	/// Returns 0 and leaves *value untouched while min is undefined; otherwise it writes the value
	/// and returns 1. The max and 3D angle getters follow the same rule.
	/// </summary>
	public static unsafe sbyte rc_chart_get_axes_min(ChartClass* e, [Out] int* value)
	{
		if (*(int*)((byte*)e + 4284) == 0)
		{
			return 0;
		}
		*value = *(int*)((byte*)e + 4288);
		return 1;
	}

	public static unsafe sbyte rc_chart_get_axes_max(ChartClass* e, [Out] int* value)
	{
		if (*(int*)((byte*)e + 4292) == 0)
		{
			return 0;
		}
		*value = *(int*)((byte*)e + 4296);
		return 1;
	}

	public static unsafe sbyte rc_chart_get_3d_angle(ChartClass* e, [Out] int* value)
	{
		if (*(int*)((byte*)e + 4300) == 0)
		{
			return 0;
		}
		*value = *(int*)((byte*)e + 4304);
		return 1;
	}

	/// <summary>
	/// Axes style and animation style are 520-unit inline buffers at 88 and 1128; the second starts
	/// where the first ends, 1040 bytes later. Getters return their addresses.
	/// </summary>
	public static unsafe ushort* rc_chart_get_axes_style(ChartClass* e)
	{
		return (ushort*)((byte*)e + 88);
	}

	public static unsafe sbyte rc_chart_set_axes_style(ChartClass* e, ushort* value)
	{
		llStrCopyMaxW((ushort*)((byte*)e + 88), value, 520U);
		return 1;
	}

	public static unsafe ushort* rc_chart_get_anim_style(ChartClass* e)
	{
		return (ushort*)((byte*)e + 1128);
	}

	public static unsafe sbyte rc_chart_set_anim_style(ChartClass* e, ushort* value)
	{
		llStrCopyMaxW((ushort*)((byte*)e + 1128), value, 520U);
		return 1;
	}

	/// <summary>
	/// Sets the count to 0 and builds the backing file with room sized at 4 and 8 bytes per
	/// expected item; 16 items pass 64 and 128. The file's slot at offset 40 is then pointed at
	/// this array's offset 4, and vx is called on it.
	/// </summary>
	[SpecialName]
	public static unsafe UIntArrayClass* uintArrayInit([In, Out] UIntArrayClass* e, [In] uint previewNumItem)
	{
		*(int*)((byte*)e + 8) = 0;
		MFileClass* ptr;
		// The 44-byte block is allocated before vl runs on it, so its size must match what vl
		// expects of an MFileClass.
		MFileClass* ptr2 = (MFileClass*)@new(44U);
		bool constructed = false;
		// constructed turns true only after vl returns, so if vl throws, the finally block
		// releases the raw 44-byte block with delete.
		try
		{
			if (ptr2 != null)
			{
				ptr = vl(ptr2, previewNumItem << 2, previewNumItem << 3, 1.5f);
			}
			else
			{
				ptr = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr2);
			}
		}
		*(MFileClass**)e = ptr;
		*(byte**)((byte*)ptr + 40) = (byte*)e + 4;
		vx(*(MFileClass**)e);
		return e;
	}

	/// <summary>
	/// Calls vy on the file, then vk and delete when the pointer is nonnull. The pointer at offset
	/// 0 is not cleared, so the array must not be used afterwards.
	/// </summary>
	public static unsafe void uintArrayDestroy([In] UIntArrayClass* e)
	{
		vy(*(MFileClass**)e);
		MFileClass* ptr = *(MFileClass**)e;
		if (ptr != null)
		{
			vk(ptr);
			delete(ptr);
		}
	}

	/// <summary>
	/// Writes the 4-byte item at byte count * 4 through mfileWriteAt and returns its index, or -1
	/// on a short write, in which case count stays unchanged. With count 3 it writes bytes 12–15,
	/// returns 3 and count becomes 4.
	/// </summary>
	public static unsafe int uintArrayAdd([In] UIntArrayClass* e, [Out] uint* item)
	{
		if ((uint)mfileWriteAt(*(MFileClass**)e, (uint)(*(int*)((byte*)e + 8) << 2), item, 4U) < 4U)
		{
			return -1;
		}
		uint count = (uint)(*(int*)((byte*)e + 8));
		*(int*)((byte*)e + 8) = (int)count + 1;
		return (int)count;
	}

	/// <summary>
	/// Returns the address of item i from the base pointer at offset 4. No check against the count
	/// is made, so the caller must keep i below it.
	/// </summary>
	public static unsafe uint* uintArrayItem(UIntArrayClass* e, uint i)
	{
		return (uint*)(*(byte**)((byte*)e + 4) + i * 4U);
	}

	/// <summary>
	/// Same setup as uintArrayInit but with 12 and 24 bytes per expected item; 10 items pass 120
	/// and 240.
	/// </summary>
	[SpecialName]
	public static unsafe cg* ux(cg* e, uint previewNumItem)
	{
		*(int*)((byte*)e + 8) = 0;
		MFileClass* ptr;
		MFileClass* ptr2 = (MFileClass*)@new(44U);
		bool constructed = false;
		try
		{
			if (ptr2 != null)
			{
				ptr = vl(ptr2, previewNumItem * 12U, previewNumItem * 24U, 1.5f);
			}
			else
			{
				ptr = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr2);
			}
		}
		*(MFileClass**)e = ptr;
		*(byte**)((byte*)ptr + 40) = (byte*)e + 4;
		vx(*(MFileClass**)e);
		return e;
	}

	/// <summary>
	/// Same teardown steps as uintArrayDestroy, applied to the file of a cg.
	/// </summary>
	public static unsafe void uy([In] cg* e)
	{
		vy(*(MFileClass**)e);
		MFileClass* ptr = *(MFileClass**)e;
		if (ptr != null)
		{
			vk(ptr);
			delete(ptr);
		}
	}

	/// <summary>
	/// Sets the length to size items of 12 bytes each. ph must return nonnull for 5 items (60
	/// bytes), then vz gets 60 and the count becomes 5; if ph returns null, 0 is returned and the
	/// count is kept.
	/// </summary>
	public static unsafe int uz([In, Out] cg* e, [In] uint size)
	{
		uint bytes = size * 12U;
		if (ph(*(MFileClass**)e, bytes) == null)
		{
			return 0;
		}
		vz(*(MFileClass**)e, bytes);
		*(int*)((byte*)e + 8) = (int)size;
		return 1;
	}

	/// <summary>
	/// Same setup as uintArrayInit, with 4-byte slots that each hold one item pointer.
	/// </summary>
	[SpecialName]
	public static unsafe ChartSeriesArrayClass* chartSeriesArrayInit([In, Out] ChartSeriesArrayClass* e, [In] uint previewNumItem)
	{
		*(int*)((byte*)e + 8) = 0;
		MFileClass* ptr;
		MFileClass* ptr2 = (MFileClass*)@new(44U);
		bool constructed = false;
		try
		{
			if (ptr2 != null)
			{
				ptr = vl(ptr2, previewNumItem << 2, previewNumItem << 3, 1.5f);
			}
			else
			{
				ptr = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr2);
			}
		}
		*(MFileClass**)e = ptr;
		*(byte**)((byte*)ptr + 40) = (byte*)e + 4;
		vx(*(MFileClass**)e);
		return e;
	}

	public static unsafe void chartSeriesArrayDestroy([In] ChartSeriesArrayClass* e)
	{
		vy(*(MFileClass**)e);
		MFileClass* ptr = *(MFileClass**)e;
		if (ptr != null)
		{
			vk(ptr);
			delete(ptr);
		}
	}

	/// <summary>
	/// Copies the 4-byte slot value from *item to position count and returns the new index, or -1
	/// on a short write.
	/// </summary>
	public static unsafe int chartSeriesArrayAdd([In] ChartSeriesArrayClass* e, [Out] ChartSeriesClass** item)
	{
		if ((uint)mfileWriteAt(*(MFileClass**)e, (uint)(*(int*)((byte*)e + 8) << 2), item, 4U) < 4U)
		{
			return -1;
		}
		uint count = (uint)(*(int*)((byte*)e + 8));
		*(int*)((byte*)e + 8) = (int)count + 1;
		return (int)count;
	}

	/// <summary>
	/// Drops the last item and returns the address of its slot, or null when empty. The slot's
	/// contents stay in the buffer until a later Add overwrites them. With count 3, count becomes 2
	/// and the address of slot 2 is returned.
	/// </summary>
	public static unsafe ChartSeriesClass** chartSeriesArrayPop([In] ChartSeriesArrayClass* e)
	{
		uint last;
		uint count = (uint)(*(int*)((byte*)e + 8));
		ChartSeriesClass** result;
		if (count != 0U)
		{
			last = count - 1U;
			*(int*)((byte*)e + 8) = (int)last;
			result = (ChartSeriesClass**)(*(byte**)((byte*)e + 4) + last * 4U);
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Same setup as uintArrayInit for a cc, with 4 and 8 bytes per expected item.
	/// </summary>
	[SpecialName]
	public static unsafe cc* ve([In, Out] cc* e, [In] uint previewNumItem)
	{
		*(int*)((byte*)e + 8) = 0;
		MFileClass* ptr;
		MFileClass* ptr2 = (MFileClass*)@new(44U);
		bool constructed = false;
		try
		{
			if (ptr2 != null)
			{
				ptr = vl(ptr2, previewNumItem << 2, previewNumItem << 3, 1.5f);
			}
			else
			{
				ptr = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr2);
			}
		}
		*(MFileClass**)e = ptr;
		*(byte**)((byte*)ptr + 40) = (byte*)e + 4;
		vx(*(MFileClass**)e);
		return e;
	}

	/// <summary>
	/// Same teardown steps as uintArrayDestroy, for a cc and, in vg below, for a ci.
	/// </summary>
	public static unsafe void vf([In] cc* e)
	{
		vy(*(MFileClass**)e);
		MFileClass* ptr = *(MFileClass**)e;
		if (ptr != null)
		{
			vk(ptr);
			delete(ptr);
		}
	}

	public static unsafe void vg([In] ci* e)
	{
		vy(*(MFileClass**)e);
		MFileClass* ptr = *(MFileClass**)e;
		if (ptr != null)
		{
			vk(ptr);
			delete(ptr);
		}
	}

	/// <summary>
	/// Looks up name with datastoreFindEntry and returns a pointer into the store's file buffer, or
	/// null when no entry matches. The entry's first int is the byte offset and its second the
	/// size, which is written to *size only when size is nonnull.
	/// </summary>
	public static unsafe void* datastoreGet([In] DataStoreClass* e, [In] ushort* name, [Out] uint* size)
	{
		datastoreentry* entry = datastoreFindEntry(e, name);
		if (entry != null)
		{
			if (size != null)
			{
				*(int*)size = *(int*)((byte*)entry + 4);
			}
			// vm is called on the file pointer held at store offset 56 and the entry's offset is
			// added to its result, so the pointer is not a copy.
			return (void*)(vm(*(MFileClass**)((byte*)e + 56)) + *(int*)entry);
		}
		return null;
	}

	/// <summary>
	/// Like datastoreGet but returns the data only when it ends in a UTF-16 terminator that lies
	/// within the stored size; otherwise it returns null.
	/// </summary>
	public static unsafe ushort* datastoreGetStrW([In] DataStoreClass* e, [In] ushort* name)
	{
		datastoreentry* entry = datastoreFindEntry(e, name);
		if (entry != null)
		{
			uint size = (uint)(*(int*)((byte*)entry + 4));
			ushort* str = (ushort*)(vm(*(MFileClass**)((byte*)e + 56)) + *(int*)entry);
			if (str != null)
			{
				// Odd sizes are rounded down to whole units before the last unit is checked: size
				// 7 checks bytes 4–5. A size below 2 cannot hold a terminator and gives null.
				if (size >= 2U && *(ushort*)((byte*)str + ((size >> 1) << 1) - 2) == 0)
				{
					return str;
				}
				return null;
			}
		}
		return null;
	}
}
