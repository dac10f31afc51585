/*
 * Wraps a native charting engine as a .NET component. Each instance creates an engine handle and
 * its chart, then exposes chart data, styling and layout as properties and methods. Each of these
 * copies strings to unmanaged memory, calls the engine, frees the memory and turns zero or -1
 * results into exceptions. The constructor runs PreInit, which puts defaults into fields, and then
 * Init, which creates the engine and sends those defaults through the Compress, Protect,
 * FlashVersion, Log and LogTo setters. Output goes through PrepareMedia and then to a file, to a
 * byte array, or through FlushMovie into the current ASP.NET response, and Cache, ServeCached and
 * CacheMedia key stored output by the request URL. Members guarded by a null check on the engine
 * handle do nothing, or return a fallback, until that handle exists.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualC;
using StructLayout = System.Runtime.InteropServices.StructLayoutAttribute;
using FieldOffset = System.Runtime.InteropServices.FieldOffsetAttribute;
using MarshalAs = System.Runtime.InteropServices.MarshalAsAttribute;
using UnmanagedType = System.Runtime.InteropServices.UnmanagedType;
using DllImport = System.Runtime.InteropServices.DllImportAttribute;
using System.Drawing;
using System.Collections;
using System.Web;
using System.Text;
using System.Resources;
using System.Threading;
using System.Reflection;

namespace RichChart
{
  /// <summary>
  /// Holds two native handles, m_turbine for the engine and m_chart for the chart the engine hands
  /// back, plus plain fields that keep settings until the engine exists. The class is unsafe
  /// because most members pass raw pointers to the Module functions.
  /// </summary>
  public unsafe class RichChart: System.ComponentModel.Component 
  {
    /// <summary>
    /// Series, Font, Axes and Animation are created in PreInit, and each is given this instance.
    /// </summary>
    public SeriesArray Series;
    public FontClass Font;
    public AxesClass Axes; 
    public AnimationClass Animation; 
    public string LinkColumn; 
    public string TooltipColumn; 
    public string AxesIndepLabelColumn; 
    public VersionClass Version;
    /// <summary>
    /// Var and Variable are two separate VarHash objects, and PreInit sets the target of both to
    /// this instance.
    /// </summary>
    public VarHash Var;
    public VarHash Variable;
    
    /// <summary>
    /// Engine handle created in Init. Most members test it for null before touching the engine, so
    /// a null value turns them into no-ops or fallback returns.
    /// </summary>
    private unsafe TurbineClass * m_turbine;
    /// <summary>
    /// Chart pointer fetched from m_turbine right after the engine is created. Chart calls take
    /// this pointer, while export, cache, font list, config info and the lasterror code go through
    /// m_turbine.
    /// </summary>
    private unsafe ChartClass * m_chart;
    /// <summary>
    /// Makes Init run once, so a call to OnInit after the constructor does not create a second
    /// engine.
    /// </summary>
    private bool m_alreadyInitialized;
    /// <summary>
    /// PreInit sets this to true, and Init overwrites it only when there is a current request. When
    /// it is true, FlushMovie adds a Content-length header, because with buffering off an HTTP/1.0
    /// client has no chunked encoding to tell it where the body ends.
    /// </summary>
    private bool m_isHTTP10;
    /// <summary>
    /// Set in Init when the request's user agent contains "MSIE". IEOptimize reads it to choose
    /// between GenerateHTMLFirst and Generate.
    /// </summary>
    private bool m_isIE;
    private bool m_isIESkipRequest;
    private bool m_isIESkipped;
    private Int32 m_isIEForceFamilyType;
    private string m_baseDirectory;
    /// <summary>
    /// m_width and m_height start at 550 and 400 in PreInit. MediaWidth and MediaHeight return them
    /// only while there is no engine.
    /// </summary>
    private Int32 m_width; 
    private Int32 m_height;   
    /// <summary>
    /// Compression level, starting at 1. The Compress setter keeps it within 0 to 9, and Init
    /// pushes it to the engine.
    /// </summary>
    private Int32 m_compress;
    private bool m_protect;    
    private bool m_debug;    
    private string m_flashVersion;
    private string m_pdfVersion;
    private string m_log;
    private string m_logTo;
    private Int32 key1;
    private Int32 key2;
    /// <summary>
    /// Development key stored through the Key property. It is read on every generation by
    /// PrepareMedia.
    /// </summary>
    private string key;
    private string m_pdfPermissions;
    private string m_pdfUserPassword;
    private string m_pdfOwnerPassword;
       
    private Int32 dsNameIndex;
    
    /// <summary>
    /// Copies outSize bytes from unmanaged memory into the current HTTP response, with the content
    /// type chosen from the family code. It returns false without writing anything when there is no
    /// request context, and true once the bytes are written.
    /// </summary>
    private bool FlushMovie(Int32 familyType, void* pMemory, Int32 outSize, string expires)
    {
      HttpContext context = HttpContext.Current;
      if (context!=null && context.Response!=null)
      {  
          // Turning buffering off sends the bytes to the client as they are written, instead of
          // holding them until the page finishes.
          context.Response.BufferOutput = false;
          
          // Any family code other than the flash, PDF and HTML constants falls through to
          // text/plain.
          switch(familyType)
          {
            case Module.RC_FAMILY_FLASH:
                context.Response.ContentType = "application/x-shockwave-flash";
                break;
            case Module.RC_FAMILY_PDF:
                context.Response.ContentType = "application/pdf";
                break;  
            case Module.RC_FAMILY_HTML:
                context.Response.ContentType = "text/html";
                break;                                              
            default:
                context.Response.ContentType = "text/plain";                      
                break;                       
          }
                  
          // A null value skips the header. Generate passes null, while ServeCached passes the
          // expiry text stored with the cached entry.
          if (expires!=null) 
              context.Response.AddHeader("Expires", expires);               
          
          if (m_isHTTP10)   
              context.Response.AddHeader("Content-length", outSize.ToString());               
          
          // The engine's bytes are copied into a managed array because BinaryWrite takes a byte
          // array. An outSize of zero gives an empty array and an empty body.
          Byte[] buffer = new Byte[outSize];
          try
          {
	        System.Runtime.InteropServices.Marshal.Copy((IntPtr)pMemory, buffer, 0, outSize);
          }
          catch(Exception e)
          {
            throw e;	  
          }
		  
          context.Response.BinaryWrite(buffer);    
          return true;
      }
      return false;
    } 
    
    /// <summary>
    /// Asks the engine whether the named variable exists and returns true for any nonzero answer.
    /// The variable's text is not read, so the Protect getter reports whether media.protect exists.
    /// </summary>
    private bool getVarBool(string name)
    {
      unsafe
      {
        IntPtr i_name;
        int ok;
        // Every string argument in this class follows this pattern: copy it to an unmanaged
        // buffer, pass the address as ushort*, and free the buffer right after the call.
        // StringToHGlobalAuto gives UTF-16 on Windows, which matches the 16-bit pointer type.
        i_name = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(name);
        ok = Module.rc_turbine_var_exists(m_turbine, (ushort*) i_name.ToPointer(), 0);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_name);

        return (ok!=0);        
      }
    }    

    /// <summary>
    /// Parses the text returned by getVar as an Int32. A null result (no engine), empty text or
    /// non-numeric text all give 0. For example, "9" gives 9 and "x" gives 0.
    /// </summary>
    private Int32 getVarInt(string name)
    {
      Int32 value;
      if (Int32.TryParse(getVar(name), out value))
        return value;
      return 0;
    }
    
    /// <summary>
    /// Stores a string variable in the engine and does nothing when there is no engine. On a zero
    /// result it reads lasterror: codes 1 and 0x14 get their own messages, and any other code
    /// leaves errorMsg null, so the exception carries the default message.
    /// </summary>
    public void set_Var(string name, string  value)
    {
      string errorMsg = null;

      if (m_turbine!=null)
      {
        unsafe
        {
          IntPtr i_name;
          IntPtr i_value;
          sbyte retval;

          i_name  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(name);
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          // The guard tests m_turbine but the call takes m_chart. Init sets both together, so one
          // non-null handle implies the other.
          retval = Module.rc_turbine_set_varstr( m_chart, (ushort *) i_name.ToPointer(),(ushort *)i_value.ToPointer() );
          
          // Both buffers are freed before the result is checked, so the throw below does not leave
          // them allocated.
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_name);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);          
          
          
		  if (retval==0)
		  {
		    // The error code lives on the engine object, not on the chart, so it is read through
		    // m_turbine.
		    int value_err_code = m_turbine->lasterror;
		    
		    switch(value_err_code)
		    {
		      case 1:
		          errorMsg = "Variable name is too big";
		          break;
		      case 0x14:
		          errorMsg = "Could not set variable";
		          break;
            }
  		    throw new System.Exception(errorMsg);
		  }
        }
      }
    }

    /// <summary>
    /// Booleans are stored as the integers 1 and 0, and the int overload turns these into the
    /// strings "1" and "0".
    /// </summary>
    private void set_Var(string name, bool value)
    {
      if (value)
      {
        set_Var(name,1);
      }
      else
      {
         set_Var(name,0);
      }
    }
    
    /// <summary>
    /// double.ToString uses the thread culture, which PreInit sets to en-us. So 2.5 is stored as
    /// "2.5" rather than "2,5".
    /// </summary>
    private void set_Var(string name, double value)
    {
      set_Var(name,value.ToString());
    }
    
    /// <summary>
    /// Integers reach the engine as text, so 7 is stored as "7".
    /// </summary>
    private void set_Var(string name, int value)
    {
      set_Var(name,value.ToString());
    } 
     
    /// <summary>
    /// Each set_Variable overload forwards unchanged to set_Var, so both names write the same
    /// engine variables.
    /// </summary>
    private void set_Variable(string name, bool value)
    {
      set_Var(name,value);
    }
    
    private void set_Variable(string name, double value)
    {
      set_Var(name,value);      
    }
    
    private void set_Variable(string name, int value)
    {
      set_Var(name,value);         
    }
    
    private void set_Variable(string name, string value)
    {
      set_Var(name,value);      
    }
      
    /// <summary>
    /// PreInit must run first, because it fills the fields that Init then pushes into the newly
    /// created engine.
    /// </summary>
    public RichChart()
    {
      PreInit();
      Init();
    }

    /// <summary>
    /// If the constructor already ran Init, m_alreadyInitialized is set and this call returns at
    /// once.
    /// </summary>
    protected void OnInit(EventArgs e)
    {
        Init();
    }

    /// <summary>
    /// Creates the engine once and reads the protocol and browser from the current request, if
    /// there is one. It then replays the stored settings through their own property setters, which
    /// reach the engine only now that m_turbine exists.
    /// </summary>
    protected void Init()
    {
      if (m_alreadyInitialized) return;

      // The application's base directory is passed to the engine when it is created, and
      // BaseDirectory returns the same value.
      m_baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

      HttpContext context = HttpContext.Current;
      if (context!=null && context.Request!=null)
      {
        // A missing SERVER_PROTOCOL value compares unequal, which makes m_isHTTP10 false inside a
        // request.
        m_isHTTP10 = (context.Request.ServerVariables["SERVER_PROTOCOL"] == "HTTP/1.0");
        // A null user agent counts as not MSIE.
        m_isIE = (context.Request.UserAgent!=null && context.Request.UserAgent.IndexOf("MSIE")>=0);
      }

      unsafe
      {
        IntPtr i_baseDirectory;
        i_baseDirectory = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(m_baseDirectory);
        m_turbine = Module.rc_turbine_new((ushort *) i_baseDirectory.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_baseDirectory);
        // The chart is fetched immediately after engine creation, and every chart member uses it
        // from then on.
        m_chart = Module.rc_turbine_get_chart(m_turbine);
      }

      // These assignments look circular, but they are what first sends the PreInit defaults to the
      // engine. Before this point, set_Var skipped its work because m_turbine was null.
      Compress = m_compress;
      Protect = m_protect;
      FlashVersion = m_flashVersion;
      Log = m_log;
      LogTo = m_logTo;

      // The flag is set last, so if any setter above throws, it stays false and a later Init call
      // creates another engine.
      m_alreadyInitialized = true;
    }
    
    /// <summary>
    /// Sets every default without touching the engine, which does not exist yet at this point.
    /// </summary>
    protected void PreInit()
    {
      Version = new VersionClass();

      m_alreadyInitialized = false;
      m_isHTTP10 = true;
      m_isIE = false;
      m_isIESkipRequest = false;
      m_isIESkipped = false;

      unsafe
      { 
        // A null engine pointer makes every guarded member act as a no-op until Init runs.
        this.m_turbine = (TurbineClass *) 0;
      }
      
      m_isIEForceFamilyType = 6;
        
      // This changes the culture of the whole calling thread, not just this object. Number-to-text
      // conversion in set_Var(double) depends on it.
      Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
      
      // Both variable maps point back at this instance, so writes through either one can reach
      // set_Var.
      Var = new VarHash();
      Var.target = this;
      
      Variable = new VarHash();      
      Variable.target = this;      
      
      // The sub-objects receive this instance before the engine exists, so any engine calls they
      // make have to wait until Init has run.
      Series = new SeriesArray(this);
      Font = new FontClass(this);
      Axes = new AxesClass(this);
      Animation = new AnimationClass(this);

      m_width  = 550;
      m_height = 400;
      m_compress = 1;
      m_protect = true;
      m_debug = false;
      // Default logging settings are kept as text here and sent to system.log and system.logto by
      // Init.
      m_log = "errors, warnings";
      m_flashVersion = "6";
      m_pdfVersion = "2";
      m_logTo = "media";
      key1=0;key2=0;key="";
      m_pdfPermissions="";
      m_pdfUserPassword="";
      m_pdfOwnerPassword="";
      dsNameIndex=0;
    }

    /// <summary>
    /// Passes an empty media type, and the engine's rc_export_get_type resolves what that means.
    /// </summary>
    public bool GenerateToFile(string filename)
    {
      return GenerateToFile(filename, "");	  
    }
    
    // The licence flag, the subtype check and the media to edit, for every Generate method
    private Int32 PrepareMedia(string mediaType)
    {
      Int32 i;

      // The key check and the trial check run on every generation, so a key assigned through Key
      // after construction still takes effect.
      IntPtr value_key = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(key);
      bool hasDevKey = (Module.rc_dk_key_available(m_turbine, (ushort *) value_key.ToPointer(), 18u) != 0);           
      System.Runtime.InteropServices.Marshal.FreeHGlobal(value_key);
      
      bool hasTrial = (Module.rc_dk_trial_available(m_turbine, 0) != 0);      
      
      if (!hasDevKey && !hasTrial)
        m_chart->m_trial_mode=0;
      else        
        m_chart->m_trial_mode=1;      
      
      // Walks the series from index 0 and compares each series style with the chart's current
      // subtype. The first mismatch throws, so no export media is created when any series is
      // incompatible. With zero series the loop body never runs, and the series count is re-read
      // on every pass.
      i = 0;
      unsafe 
      {        
        if (0 < Module.rc_chart_get_num_series(m_chart))
        {
          do
          {
            if (Module.rc_chart_is_subtype_compatible(m_chart, Module.rc_chart_get_subtype(m_chart), Module.rc_chart_get_series_style( m_chart, (ushort)i)) != 0)
            {
	          i = i + 1;
            }
            else
            {   
              throw new System.Exception("Current chart subtype is incompatible with the style of one or more series. Correct chart subtype or series style");
            }  
          } while (i < Module.rc_chart_get_num_series(m_chart));
        }
        // A new export media is created for the chart and made the one being edited before the
        // type lookup, so each generation starts from fresh media.
        Module.rc_export_media_set_edit(m_turbine, Module.rc_export_media_new(m_chart, 0, 0), 0); 
        
        IntPtr i_mediaType = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(mediaType);
        // The engine turns the media type name into an integer code. Callers pass this code on as
        // the save type and as FlushMovie's family code.
        int mediaTypeInt = Module.rc_export_get_type(m_turbine, (ushort *) i_mediaType.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_mediaType);
        return mediaTypeInt;
      }
    }

    /// <summary>
    /// Saves the media to the given path. It returns true on success or throws, and never returns
    /// false.
    /// </summary>
    protected bool GenerateToFile(string filename, string mediaType)
    {
      string message;
      // PrepareMedia can already throw here, before the filename is marshalled, when a series
      // style does not fit the subtype.
      int mediaTypeInt = PrepareMedia(mediaType);

      unsafe 
      {        
        IntPtr i_filename = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(filename);

        // The filename buffer is freed in both branches, and in the failure branch it is freed
        // before the throw.
        if (Module.rc_turbine_save_media_to_file(m_turbine, (ushort *) i_filename.ToPointer(), mediaTypeInt)== 0)
        {	
	      int value_err_code = m_turbine->lasterror;

	      // Code 0x1 and code 0x14 map to specific messages, and every other code maps to a
	      // generic one.
	      switch(value_err_code)
	      {
		      case 0x1:
			      message = "Could not save file";
			      break;
		      case 0x14:
			      message="Out of memory generating chart";
			      break;
		      default:
			      message = "Error generating to file";
			      break;
	      }
  	    System.Runtime.InteropServices.Marshal.FreeHGlobal(i_filename);
        throw new System.Exception(message);
	    }
	    else
	    {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(i_filename);
	    }
      }
      
      return true;
    }
          
    /// <summary>
    /// Produces media in engine memory and returns its address, with the family code and byte count
    /// written through the two pointers. It throws instead of returning when saving fails.
    /// </summary>
    private void* GenerateMedia(string mediaType, Int32* familyType, uint* outSize)
    {
      void* pMemory;
      *familyType = PrepareMedia(mediaType);

      // The family code is passed by address, so the engine may replace the value PrepareMedia
      // returned. Callers read it only after this call.
      if (Module.rc_turbine_save_media_to_memory(m_turbine, familyType, &pMemory, outSize) == 0)
      {
        string message;

        // Only the out-of-memory code gets its own message here, and every other code gets the
        // generic text.
        switch(m_turbine->lasterror)
        {
          case 0x14:
            message = "Out of memory generating chart";
            break;
          default:
            message = "Error generating chart";
            break;
        }
        throw new System.Exception(message);
      }
      return pMemory;
    }

    public bool Generate()
    {
      return Generate("");
    }

    /// <summary>
    /// Returns false without doing any engine work when there is no current request. Otherwise it
    /// generates the media and streams it, and any engine failure surfaces as an exception from
    /// GenerateMedia.
    /// </summary>
    protected bool Generate(string mediaType)
    {
      if (HttpContext.Current==null) return false;

      unsafe
      {
        Int32 familyType;
        uint outSize;
        void* pMemory = GenerateMedia(mediaType, &familyType, &outSize);
        // The byte count arrives as a uint and is cast to Int32 for FlushMovie, and no Expires
        // header is sent.
        return FlushMovie(familyType, pMemory, (Int32) outSize, null);
      }
    }

    protected bool GenerateFlash()
    {
      return Generate("flash");
    }
    
    protected bool GeneratePDF()
    {
      return Generate("pdf");
    }
    
    /// <summary>
    /// Defaults to "flash", whereas the parameterless Generate and Cache pass an empty media type.
    /// </summary>
    public Array GenerateToMemory()
    {
      return GenerateToMemory("flash");
    }

    /// <summary>
    /// Works without an HttpContext. It copies the engine's bytes into a new byte array and returns
    /// it typed as Array.
    /// </summary>
    protected Array GenerateToMemory(string mediaType)
    {
      unsafe
      {
        Int32 familyType;
        uint outSize;
        void* pMemory = GenerateMedia(mediaType, &familyType, &outSize);
        Byte[] buffer = new Byte[outSize];
        System.Runtime.InteropServices.Marshal.Copy((IntPtr) pMemory, buffer, 0, (Int32) outSize);
        return buffer;
      }
    }
    
    public bool Cache(string expires)
    {
      return Cache(expires,"");
    }

    /// <summary>
    /// Uses the raw request URL, query string included, as the cache key, so "/c.aspx?id=1" and
    /// "/c.aspx?id=2" are kept apart. If a stored copy is found and written to the response, it
    /// returns true. Otherwise it registers the key and expiry through CacheMedia and returns
    /// false, telling the caller that nothing was sent yet.
    /// </summary>
    protected bool Cache(string expires, string mediaType)
    {
      HttpContext context = HttpContext.Current;
      if (context==null || context.Request==null) return false;

      string reference = context.Request.RawUrl;
      if (ServeCached(reference, mediaType))
        return true;

      // CacheMedia throws when the engine rejects the expiry text, so a badly formatted value
      // shows up on the first request for a URL that is not cached yet.
      CacheMedia(reference, expires, mediaType);
      return false;
    }
    
    public bool ServeCached(string reference)
    {
      return ServeCached(reference,"");      
    }

    /// <summary>
    /// Looks the reference up in the engine cache, and a miss returns false with nothing written.
    /// mediaTypeInt starts as the engine's code for mediaType and is passed by address, so the
    /// lookup can replace it before FlushMovie chooses the content type.
    /// </summary>
    protected bool ServeCached(string reference, string mediaType)
    {
      if (m_turbine==null) return false;

      unsafe
      {
        IntPtr i_reference;
        IntPtr i_mediaType;
        int mediaTypeInt;
        void* pMemory;
        uint outSize;
        ushort* expires;
        int ok;

        i_mediaType = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(mediaType);
        mediaTypeInt = Module.rc_export_get_type(m_turbine, (ushort *) i_mediaType.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_mediaType);

        i_reference = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(reference);
        ok = Module.rc_cache_get(m_turbine, (ushort *) i_reference.ToPointer(), &mediaTypeInt, &pMemory, &outSize, &expires);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_reference);

        if (ok==0)
          return false;

        // The expiry text kept with the cached entry becomes the response's Expires header.
        return FlushMovie(mediaTypeInt, pMemory, (Int32) outSize, new string((char*) expires));
      }
    }
    
    public bool CacheMedia(string reference, string expires)
    {
      return CacheMedia(reference,expires,"");
    }
    
    /// <summary>
    /// Passes the reference, the expiry text and the media type code to the engine's cache
    /// preparation. It returns false only when there is no engine, and otherwise returns true or
    /// throws.
    /// </summary>
    protected bool CacheMedia(string reference, string expires,string mediaType)
    {
      if (m_turbine==null) return false;  
      
      unsafe
      {
        IntPtr i_reference; 
        IntPtr i_expires; 
        IntPtr i_mediaType; 
        int mediaTypeInt;        
        int ok;

        i_mediaType = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(mediaType);
        mediaTypeInt = Module.rc_export_get_type(m_turbine, (ushort *) i_mediaType.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_mediaType);

        i_reference = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(reference);
        i_expires = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(expires);

        ok = Module.rc_cache_prepare( m_turbine, (ushort *) i_reference.ToPointer(),(ushort *) i_expires.ToPointer(), mediaTypeInt);

        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_reference);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_expires);
        
        if (ok==0)
        {
            string message;
	        int value_err_code = m_turbine->lasterror;

	        // Code 0x2 means the engine could not parse the expiry text, and any other code gets
	        // the generic message.
	        switch(value_err_code)
	        {
		        case 0x2:
			       message = "The expires parameter has bad format";
			       break;
		        default:
			       message = "Error preparing to cache chart";
			       break;
	        }
            throw new System.Exception(message);
        }
      }
      return true;
    }
       
    public bool IEOptimize()
    {
      return IEOptimize("");      
    } 

    /// <summary>
    /// m_isIE was fixed in Init from the user agent. Other browsers get the media directly, with no
    /// HTML page first.
    /// </summary>
    protected bool IEOptimize(string mediaType)
    {
      if (m_isIE)
        return GenerateHTMLFirst(mediaType);
      return Generate(mediaType);
    }
    
    /// <summary>
    /// Returns false when there is no engine and true after a successful load. It throws when the
    /// engine reports that it could not open the project file.
    /// </summary>
    public bool LoadProject(string location)
    {
      if (m_turbine==null) return false;  
      
      unsafe 
      {
        IntPtr i_location; 
        sbyte ok;

        i_location  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(location);

        ok = Module.rc_chart_load_project(m_chart,  (ushort *) i_location.ToPointer()); 
        
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_location);        

        if (ok==0)
          throw new System.Exception("Could not access Project file. Check if file exists");
      }
      return true;
    }       
    
    /// <summary>
    /// The engine returns a pointer: null counts as failure and any other value as success.
    /// </summary>
    public bool SaveProject(string location)
    {
      if (m_turbine==null) return false;  
      
      unsafe 
      {
        IntPtr i_location; 
        sbyte * ret;

        i_location  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(location);

        ret = Module.rc_chart_save_project(m_chart,  (ushort *) i_location.ToPointer()); 

        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_location);        

        if (ret==null)
          throw new System.Exception("Could not save project file");
      }
      return true;
    }     
    
    /// <summary>
    /// Returns the engine's result for the new series and turns -1 into an exception. It also
    /// returns 0 when there is no engine, so a 0 alone does not tell the two cases apart.
    /// </summary>
    public Int32 AddSeries(string values)
    {
      if (m_turbine==null) return 0;       
      
      Int32 retval;
      
      unsafe
      {
        IntPtr i_values;
        i_values = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(values);
        retval = Module.rc_chart_add_series(m_chart, (ushort *) i_values.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_values);

        if (retval==-1)
          throw new System.Exception("Flash Engine error");  
      }
      return retval;      
    }
    
    public bool RemoveSeries(Int32 seriesIndex)
    {      
      if (m_turbine==null) return false;  
      
      unsafe
      {
        // The index is cast to ushort, so -1 becomes 65535. An engine result of zero becomes
        // false, not an exception.
        return (Module.rc_chart_remove_series(m_chart, (ushort) seriesIndex) != 0);
      }
    }    
        
    
    /// <summary>
    /// Reads the three channels with separate engine calls and returns opaque black when there is
    /// no engine. Color.FromArgb throws if any channel falls outside 0 to 255.
    /// </summary>
    public Color get_SeriesColor(Int32 seriesIndex)
    {
      if (m_turbine==null) return Color.FromArgb(0,0,0);       
      
      ushort index;
      Int32 rval,gval,bval;
      
      unsafe 
      {
        index = (ushort) seriesIndex;
        rval = Module.rc_chart_get_color_r(m_chart,index);
        gval = Module.rc_chart_get_color_g(m_chart,index);
        bval = Module.rc_chart_get_color_b(m_chart,index);      
      }
      
      return Color.FromArgb(rval,gval,bval);
    }
    
    public void set_SeriesColor(Int32 seriesIndex, Color value)
    {
      if (m_turbine==null) return;

      unsafe
      {
        // Only R, G and B are sent to the engine, so the color's alpha is dropped.
        if (Module.rc_chart_set_color(m_chart, (ushort) seriesIndex, value.R, value.G, value.B)==0)
          throw new System.Exception("Series does not exist");
      }
    }
    
    /// <summary>
    /// Row colors come from their own engine getters, separate from the series color getters above.
    /// </summary>
    public Color get_RowColor(Int32 rowIndex)
    {
      if (m_turbine==null) return Color.FromArgb(0,0,0);       
      
      ushort index;
      Int32 rval,gval,bval;
      
      unsafe 
      {
        index = (ushort) rowIndex;
        rval = Module.rc_chart_get_color_row_r(m_chart,index);
        gval = Module.rc_chart_get_color_row_g(m_chart,index);
        bval = Module.rc_chart_get_color_row_b(m_chart,index);      
      }
      
      return Color.FromArgb(rval,gval,bval);
    }
    
    /// <summary>
    /// Read-only, built from three separate engine reads, with black as the fallback when there is
    /// no engine.
    /// </summary>
    public Color FrameColor
    {
      get
      {
        if (m_turbine==null) return Color.FromArgb(0,0,0);       
      
        Int32 rval,gval,bval;
      
        unsafe 
        {
          rval = Module.rc_chart_get_frame_color_r(m_chart);
          gval = Module.rc_chart_get_frame_color_g(m_chart);
          bval = Module.rc_chart_get_frame_color_b(m_chart);      
        }
      
        return Color.FromArgb(rval,gval,bval);
      }
    }
    
    /// <summary>
    /// Returns null when there is no engine. If the engine returns a null pointer, new
    /// string(char*) turns it into an empty string.
    /// </summary>
    public string get_SeriesValue(Int32 seriesIndex, Int32 rowIndex)
    {
      if (m_turbine==null) return null;
      
      unsafe 
      {
        return new string( (char*)Module.rc_chart_get_series_value(m_chart,(ushort) seriesIndex, (ushort) rowIndex));
      }
    }
    
    /// <summary>
    /// Both indices are cast to ushort. Any zero result from the engine is reported as a missing
    /// series.
    /// </summary>
    public void set_SeriesValue(Int32 seriesIndex, Int32 rowIndex, string value)
    {
      if (m_turbine==null) return;
      
      unsafe
      {
        IntPtr i_value;
        sbyte retval;
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval = Module.rc_chart_set_series_value(m_chart,(ushort) seriesIndex, (ushort) rowIndex, (ushort *) i_value.ToPointer());       
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

        if (retval==0)
          throw new System.Exception("Series does not exist");
      }
    }

    public string get_SeriesTitle(Int32 seriesIndex)
    {
      if (m_turbine==null) return null;
      
      unsafe 
      {
        return new string( (char*) Module.rc_chart_get_series_title(m_chart,(ushort) seriesIndex));
      }
    }
    
    public void set_SeriesTitle(Int32 seriesIndex, string value)
    {
      if (m_turbine==null) return;
      
      unsafe
      {
        IntPtr i_value;
        sbyte retval;        
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval=Module.rc_chart_set_series_title(m_chart,(ushort) seriesIndex, (ushort *) i_value.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

        if (retval==0)
          throw new System.Exception("Series does not exist");
      }
    }    
    
    /// <summary>
    /// Write-only setter that splits the value on commas, trims each part and gives part i to
    /// series i. For example, "Sales, Costs" titles series 0 "Sales" and series 1 "Costs". It stops
    /// at the first title the engine rejects and throws, and the titles already set stay set. A
    /// title cannot contain a comma, and a null value fails at Split.
    /// </summary>
    public string SeriesTitles
    {
      set
      {
        if (m_turbine==null) return;
        
        unsafe
        {
          ushort index;
          bool ok=true;
          int i;
  
          IEnumerator myEnum = value.Split(new Char[] { ',' }).GetEnumerator();
          i=0;
          while ( myEnum.MoveNext() )
          {
            IntPtr i_title;
            // Each part gets its own unmanaged buffer, which is freed before the result is
            // checked.
            i_title = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(((System.String)myEnum.Current).Trim());	
            index=(ushort)i;
     	    ok = (Module.rc_chart_set_series_title(m_chart, index, (ushort *) i_title.ToPointer()) != 0);       
            i=i+1;	
            System.Runtime.InteropServices.Marshal.FreeHGlobal(i_title);

            if (!ok)
               break;
          }
          
          if (!ok)
            throw new System.Exception("Too many titles. There are more titles than existing series");
        }
      }
    }  
    
    public string get_AxesIndepLabel(Int32 rowIndex)
    {
      if (m_turbine==null) return null;
      
      unsafe 
      {
        // The row index is cast to ushort, and a null pointer from the engine comes back as an
        // empty string.
        return new string( (char*) Module.rc_chart_get_labels_value(m_chart,(ushort) rowIndex));
      }
    }
    
    public void set_AxesIndepLabel(Int32 rowIndex, string  value)
    {
      if (m_turbine==null) return;
      
      unsafe
      {
        IntPtr i_value;
        sbyte retval;
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval = Module.rc_chart_set_labels_value(m_chart,(ushort) rowIndex, (ushort *) i_value.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

        if (retval==0)
          throw new System.Exception("Flash Engine error");
      }
    }

           
    /// <summary>
    /// Passes the whole string to the engine's append call without splitting it here, unlike
    /// SeriesTitles.
    /// </summary>
    public string AxesIndepLabels
    {
      set
      {
        if (m_turbine==null) return;
        
        unsafe
        { 
          IntPtr i_value;
          sbyte retval;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          retval = Module.rc_chart_set_append_labels(m_chart,  (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

          if (retval==0)
            throw new System.Exception("Flash Engine error");
        }
      }
    } 
            
     
    public string AxesValuePrefix
    {  
      get
      {
        if (m_turbine==null) return null;       
      
        unsafe 
        {
          // A null pointer from the engine reads as an empty string, whereas having no engine
          // returns null.
          return new string( (char*) Module.rc_chart_get_value_prefix(m_chart));        
        }
      }
      set
      {
        if (m_turbine==null) return; 
        
        unsafe 
        {
          IntPtr i_value;
          sbyte retval;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          retval = Module.rc_chart_set_value_prefix(m_chart,(ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

          if (retval==0)
            throw new System.Exception("Flash Engine error");
        }
      }
    }

    public string AxesValueSuffix
    {  
      get
      {
        if (m_turbine==null) return null;       
      
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_value_suffix(m_chart));        
        }
      }
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          sbyte retval;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          retval = Module.rc_chart_set_value_suffix(m_chart,(ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

          if (retval==0)
            throw new System.Exception("Flash Engine error");
        }
      }
    }

    /// <summary>
    /// The separator is a single UTF-16 code unit, so a comma is set as (ushort)',' which is 44.
    /// </summary>
    public ushort AxesValueDecimalSeparator
    {  
      get
      {
        if (m_turbine==null) return 0;       
      
        unsafe 
        {
          return Module.rc_chart_get_value_decimal_sep(m_chart);        
        }
      }
      set
      {
        if (m_turbine==null) return;

        unsafe 
        {
          if (Module.rc_chart_set_value_decimal_sep(m_chart, value)==0)
            throw new System.Exception("Flash Engine error");
        }
      }
    }

    public ushort AxesValueThousandSeparator
    {  
      get
      {
        if (m_turbine==null) return 0;       
      
        unsafe 
        {
          return Module.rc_chart_get_value_thousand_sep(m_chart);        
        }
      }
      set
      {
        if (m_turbine==null) return; 
        
        unsafe 
        {
          if (Module.rc_chart_set_value_thousand_sep(m_chart, value)==0)
            throw new System.Exception("Flash Engine error");
        }
      }
    }  
         
    /// <summary>
    /// Unlike get_SeriesValue, a null pointer from the engine here throws instead of becoming an
    /// empty string.
    /// </summary>
    public string  get_SeriesLink(Int32 seriesIndex, Int32 rowIndex)
    {
      if (m_turbine==null) return null;
      
      unsafe 
      {
        char * ret;

        ret = (char*) Module.rc_chart_get_series_link(m_chart, (ushort) seriesIndex, (ushort) rowIndex);
        
        if (ret==null)
          throw new System.Exception("Series does not exist");

        return new string (ret);
      }
    }    
    
    
    public void set_SeriesLink(Int32 seriesIndex, Int32 rowIndex,string value)
    {
      if (m_turbine==null) return; 
      
      unsafe
      {
        IntPtr i_value;
        sbyte retval;
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval = Module.rc_chart_set_series_link(m_chart,(ushort) seriesIndex, (ushort) rowIndex, (ushort *) i_value.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

        if (retval==0)
          throw new System.Exception("Series does not exist");
      }      
    }    
    
    /// <summary>
    /// Item i of the comma list becomes the link at row i in every series. For example, "a.htm,
    /// b.htm" with two series gives both series a.htm at row 0 and b.htm at row 1. ok holds the
    /// result of the last series call in the inner loop, and with no series the inner loop never
    /// runs, so nothing is set and nothing is thrown.
    /// </summary>
    public string SeriesLinks
    {
      set
      {
        if (m_turbine==null) return;
        
        ushort index;
        bool ok=true;
        int i;
        unsafe 
        {
          
          IEnumerator myEnum = value.Split(new Char[] { ',' }).GetEnumerator();
          i=0;
          while ( myEnum.MoveNext() )
          {
            IntPtr i_value;
            i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(((System.String)myEnum.Current).Trim()); 
            // NumSeries is a property that calls the engine, so the series count is re-read on
            // every pass.
            for (index=0;index<this.NumSeries;index++)
     	      ok = (Module.rc_chart_set_series_link(m_chart, index, (ushort) i, (ushort *) i_value.ToPointer()) != 0);       
            System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
            i = i + 1; 
            if (!ok)
               break;
          }

          if (!ok)
            throw new System.Exception("Too many links. There are more links than existing series");
        }
      }
    }     
    
    
    public string  get_SeriesTooltip(Int32 seriesIndex, Int32 rowIndex)
    {
      if (m_turbine==null) return null;
      
      unsafe 
      {
        char * ret;

        ret = (char*) Module.rc_chart_get_series_tooltip(m_chart, (ushort) seriesIndex, (ushort) rowIndex);
        
        if (ret==null)
          throw new System.Exception("Series does not exist");
        
        return new string (ret);
      }
    }    
    
    
    public void set_SeriesTooltip(Int32 seriesIndex, Int32 rowIndex,string value)
    {
      if (m_turbine==null) return; 
      
      unsafe
      {
        IntPtr i_value;
        sbyte retval;
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval = Module.rc_chart_set_series_tooltip(m_chart,(ushort) seriesIndex, (ushort) rowIndex, (ushort *) i_value.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

        if (retval==0)
          throw new System.Exception("Series does not exist");
      }      
    }    
    
    /// <summary>
    /// Follows the same per-row, every-series pattern as SeriesLinks, but for tooltips.
    /// </summary>
    public string SeriesTooltips
    {
      set
      {
        if (m_turbine==null) return;

        ushort index;
        bool ok=true;
        int i;
        
        unsafe 
        {
          IEnumerator myEnum = value.Split(new Char[] { ',' }).GetEnumerator();
          i=0;
          while ( myEnum.MoveNext() )
          {
            IntPtr i_value;
            i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(((System.String)myEnum.Current).Trim());  
            
            for (index=0;index<this.NumSeries;index++)
     	      ok = (Module.rc_chart_set_series_tooltip(m_chart, index, (ushort) i, (ushort *) i_value.ToPointer()) != 0);       
            
            System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
            i = i + 1; 
            if (!ok)
               break;
          }
          
          if (!ok)
            throw new System.Exception("Too many tooltips. There are more tooltips than existing series");
        }
      }
    }   
       
    /// <summary>
    /// Reads the same series style value that PrepareMedia checks against the subtype. A null
    /// pointer from the engine throws.
    /// </summary>
    public string get_SeriesStyleSrc(Int32 seriesIndex)
    {
      if (m_turbine==null) return null;
      
      unsafe 
      {
        char * ret;

        ret = (char*) Module.rc_chart_get_series_style(m_chart, (ushort) seriesIndex);
        
        if (ret==null)
          throw new System.Exception("Series does not exist");
        
        return new string (ret);
      }
    }
    
    public void set_SeriesStyleSrc(Int32 seriesIndex, string value)
    {
      if (m_turbine==null) return; 
      
      unsafe
      {
        IntPtr i_value;
        sbyte retval;
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval = Module.rc_chart_set_series_style(m_chart,(ushort) seriesIndex, (ushort *) i_value.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);

        if (retval==0)
          throw new System.Exception("Series does not exist");
      }      
    }
    
    /// <summary>
    /// Returns an empty string rather than null when there is no engine, and reads the style class,
    /// not the style source.
    /// </summary>
    public string get_SeriesStyle(Int32 seriesIndex)
    {
      unsafe 
      {
        if (m_turbine==null) return "";
        
        char * ret;

        ret = (char*) Module.rc_chart_get_series_style_class(m_chart, (ushort) seriesIndex);
        
        if (ret==null)
          throw new System.Exception("Series does not exist");
        
        return new string (ret);
      }
    }
       
    /// <summary>
    /// A zero result is reported as an unknown style, not as a missing series.
    /// </summary>
    public void set_SeriesStyle(Int32 seriesIndex, string value)
    {
      if (m_turbine==null) return; 
      
      unsafe 
      {
        IntPtr i_value;
        sbyte retval;
        i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
        retval = Module.rc_chart_set_series_style_class(m_chart,(ushort) seriesIndex, (ushort *) i_value.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
        
        if (retval==0)
          throw new System.Exception("Style does not exist");          
      }      
    } 
    
    
    /// <summary>
    /// The engine returns -1 for a missing series, which throws, 0 for a series that is not
    /// isolated, and any other value for an isolated one.
    /// </summary>
    public bool get_SeriesIsolated(Int32 seriesIndex)
    {
      if (m_turbine==null) return false;
      
      Int32 retval;
      
      unsafe 
      {
        retval = Module.rc_chart_get_series_isolated(m_chart, (ushort) seriesIndex);
        if (retval==-1)
          throw new System.Exception("Series does not exist");
      
        return (retval!=0);
      }
    }    
    
      
    public void set_SeriesIsolated(Int32 seriesIndex, bool value)
    {
      if (m_turbine==null) return;
      
      unsafe 
      {
        if (Module.rc_chart_set_series_isolated(m_chart, (ushort) seriesIndex, value ? 1 : 0)==0)
          throw new System.Exception("Series does not exist");
      }
    }    

    
    /// <summary>
    /// IndexerName publishes this indexer as SeriesDisplayLabel rather than Item. The getter tests
    /// the bit worth 2 in the series display byte. For example, a display value of 6 gives (6 &amp;
    /// 2) &gt;&gt; 1 = 1, which reads as true.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("SeriesDisplayLabel")]
    public bool this[Int32 seriesIndex] 
    {
      get
      {
        if (m_turbine==null) return false;

        unsafe 
        {
          return ((Module.rc_chart_get_series_display(m_chart, (ushort) seriesIndex) & 2) >> 1 !=0);
        }
      }
      // Read-modify-write that keeps the other bits: from 5, true gives 7, and from 7, false gives
      // 5. The result is cast to byte.
      set
      {
        Int32 displayed;
        ushort index;
        if (m_turbine==null) return;

        unsafe 
        {
          index = (ushort) seriesIndex;
          displayed = Module.rc_chart_get_series_display(m_chart, index);
          if (value==true)
            displayed = displayed | 2;
          else
            displayed = displayed & ~2;

          Module.rc_chart_set_series_display(m_chart, index,(byte) displayed);
        }
      }
    }    
        
    /// <summary>
    /// Returns 0 when there is no engine, and PrepareMedia, SeriesLinks and SeriesTooltips loop
    /// over this count.
    /// </summary>
    public Int32 NumSeries 
    {
      get
      {
        if (m_turbine==null) return 0;

        unsafe 
        {
          return Module.rc_chart_get_num_series(m_chart);
        }
      }
    }    
        
    public Int32 NumRows 
    {
      get
      {
        if (m_turbine==null) return 0;

        unsafe 
        {
          return Module.rc_chart_get_num_rows(m_chart);
        }
      }
    }   
        
    /// <summary>
    /// Write-only; the enum value is cast to ushort for the engine.
    /// </summary>
    public PaletteEnum ColorPalette
    {
        set
        {
          if (m_turbine==null) return;

          unsafe 
          {
            Module.rc_chart_set_palette(m_chart,(ushort) value);
          }
        }
    }   
    
    /// <summary>
    /// When no font is set, the engine returns a null pointer, and the chart's default font is
    /// returned instead.
    /// </summary>
    public string FontName 
    {
      get
      {
        if (m_turbine==null) return null;

        unsafe 
        {
          char * retval;
          retval = (char *) Module.rc_chart_get_text_font(m_chart);

          if (retval == null)
              retval = (char *) Module.rc_chart_get_default_text_font(m_chart);                    
          
          return new string ( retval);
        }
      }
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          Module.rc_chart_set_text_font(m_chart,  (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
        }
      }
    }    
    
    /// <summary>
    /// The setter casts to ushort, so 70000 becomes 4464.
    /// </summary>
    public int FontSize 
    {
      get
      {
        if (m_turbine==null) return 0;

        unsafe 
        {
          return Module.rc_chart_get_text_size(m_chart);          
        }
      }
      set
      {
        if (m_turbine==null) return;

        unsafe 
        {
          Module.rc_chart_set_text_size(m_chart,(ushort) value);
        }
      }
    }   
   
    public FontStyleEnum FontStyle
    {
        get
        {
          if (m_turbine==null) return FontStyleEnum.rcStyleRegular;

          unsafe 
          {
            return (FontStyleEnum) Module.rc_chart_get_text_style(m_chart);
          }
        }
        set
        {
          if (m_turbine==null) return;
          
          unsafe 
          {
            Module.rc_chart_set_text_style(m_chart,(int) value);
          }
        }
       
    }    
       
    /// <summary>
    /// The getter reads engine flow codes 104 and 72 as horizontal, and any other value as
    /// vertical. The setter uses two separate engine calls instead of a code.
    /// </summary>
    public OrientationEnum Orientation
    {
      get
      {
        if (m_turbine==null) return OrientationEnum.rcOrientationHorizontal;
        
        ushort flow;
        unsafe 
        {
          flow = Module.rc_chart_get_flow(m_chart);
        }
        switch (flow)
        {
          case 104:
          case 72:
            return OrientationEnum.rcOrientationHorizontal;
          default:
            return OrientationEnum.rcOrientationVertical;
        }
      }
      set
      {
        if (m_turbine==null) return;
                  
        unsafe 
        {
          if (value==OrientationEnum.rcOrientationHorizontal)
            Module.rc_chart_set_horizontal(m_chart);
          else
            Module.rc_chart_set_vertical(m_chart);
        }
      }
      
    }
    
    /// <summary>
    /// The angle is cast to ushort on the way in, so -45 is sent as 65491.
    /// </summary>
    public Int32 AxesHorizontalLabelAngle
    {
      get
      {
        if (m_turbine==null) return 0;

        unsafe 
        {
          return Module.rc_chart_get_horizontal_label_title_angle(m_chart);
        }
      }
      set
      {
        if (m_turbine==null) return;

        unsafe 
        {
          Module.rc_chart_set_horizontal_label_title_angle(m_chart,(ushort) value);
        }
      }
    }     

    public Int32 AxesVerticalLabelAngle
    {
      get
      {
        if (m_turbine==null) return 0;

        unsafe 
        {
          return Module.rc_chart_get_vertical_label_title_angle(m_chart);
        }
      }
      set
      {
        if (m_turbine==null) return;

        unsafe 
        {
          Module.rc_chart_set_vertical_label_title_angle(m_chart,(ushort) value);
        }
      }
    }     
       
    

    /// <summary>
    /// The setter raises anything below 1 to 1, so both 0 and -3 become 1. The turbine-named
    /// functions here take the chart pointer.
    /// </summary>
    public int AnimationSpeed 
    {
      get
      {
        if (m_turbine==null) return 0; 

        unsafe 
        {
          return Module.rc_turbine_get_anim_speed(m_chart);
        }
      }
      set
      {
        if (m_turbine==null) return;
        if (value<1) value=1;

        unsafe 
        {
          Module.rc_turbine_set_anim_speed(m_chart,(ushort) value);
        }
      }
    }
       
    
    
    /// <summary>
    /// A negative value clears the precision through the undef call, while 0 or more sets it. For
    /// example, -1 clears it and 3 sets 3.
    /// </summary>
    public Int32 AxesPrecision
    {
      get
      {
        if (m_turbine==null) return 0;

        unsafe 
        {
          return Module.rc_chart_get_axes_precision(m_chart);
        }
      }
      set
      {
        if (m_turbine==null) return;

        unsafe 
        {
         if (value<0)
           Module.rc_chart_undef_axes_precision(m_chart);
         else 
           Module.rc_chart_set_axes_precision(m_chart,(ushort) value);
        }
      }
    }
   


    /// <summary>
    /// The getter returns 0 when the engine reports no minimum, so an unset minimum and a minimum
    /// of 0 read the same. AxesUndefMin clears it.
    /// </summary>
    public int AxesMin
    {
        get
        {
          if (m_turbine==null) return 0;

          Int32 value;
          unsafe 
          {
            if (Module.rc_chart_get_axes_min(m_chart, &value)==0)
              return 0;
          }
          return value;
        }
        set
        {
          if (m_turbine==null) return;

          unsafe 
          {
            Module.rc_chart_set_axes_min(m_chart,value);
          }
        }
    }    
    
    /// <summary>
    /// Behaves like AxesMin: an unset maximum reads as 0, and AxesUndefMax clears it.
    /// </summary>
    public int AxesMax
    {
        get
        {
          if (m_turbine==null) return 0;

          Int32 value;
          unsafe 
          {
            if (Module.rc_chart_get_axes_max(m_chart, &value)==0)
              return 0;
          }
          return value;
        }
        set
        {
          if (m_turbine==null) return;

          unsafe 
          {
            Module.rc_chart_set_axes_max(m_chart,value);
          }
        }
    }

    public void AxesUndefMax()
    {
        if (m_turbine==null) return;

        unsafe
        {
          Module.rc_chart_undef_axes_max(m_chart);
        }
    }
    
    public void AxesUndefMin()
    {
        if (m_turbine==null) return;

        unsafe
        {
          Module.rc_chart_undef_axes_min(m_chart);          
        }
    }
        
    
    /// <summary>
    /// Returns -1 when there is no engine. The setter casts to ushort, so values above 65535 wrap.
    /// </summary>
    public Int32 ChartWidth
    {
        get
        {
            if (m_turbine==null) return -1;
            
            unsafe 
            {
              return Module.rc_chart_get_width(m_chart);
            }
        }
        set
        {
            if (m_turbine==null) return;

            unsafe 
            {
              Module.rc_chart_set_width(m_chart,(ushort) value);
            }
        }
    }
    
    
    public Int32 ChartHeight
    {
        get
        {
            if (m_turbine==null) return -1;

            unsafe 
            {
              return Module.rc_chart_get_height(m_chart);              
            }
        }
        set
        {
            if (m_turbine==null) return;

            unsafe 
            {
              Module.rc_chart_set_height(m_chart,(ushort) value);
            }
        }
    }
    
    /// <summary>
    /// Write-only; the engine's result is not checked.
    /// </summary>
    public string AudioSrc
    {
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          Module.rc_chart_set_audio_url(m_chart, (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
        }
      }
    }
    
    /// <summary>
    /// Has no m_turbine check and relies on Init having set m_chart.
    /// </summary>
    public bool AudioAutostart
    {
      set
      {
        Module.rc_chart_set_audio_autostart(m_chart,value ? 1 : 0);
      }
    }    
    
    /// <summary>
    /// The setter ignores the engine's result, whereas AxesStyle below throws on a zero result.
    /// </summary>
    public string AxesStyleSrc
    {
      get
      {
        if (m_turbine==null) return null;
        
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_axes_style(m_chart));
        }
      }
      
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          Module.rc_chart_set_axes_style(m_chart, (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
        }
        
      }
    }    
    
    public string AxesStyle
    {
      get
      {
        if (m_turbine==null) return null;
        
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_axes_style_class(m_chart));
        }
      }      
      
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          sbyte retval;          
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          retval = Module.rc_chart_set_axes_style_class(m_chart, (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
          
          if (retval==0)
            throw new System.Exception("Axes style does not exist");          
        }        
      }   
    }    
    
           

    public string AnimationStyleSrc
    {
      get
      {
        if (m_turbine==null) return null;
        
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_anim_style(m_chart));
        }
      }
      
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          Module.rc_chart_set_anim_style(m_chart,(ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
        }
        
      }
    }    
    
    public string AnimationStyle
    {
      get
      {
        if (m_turbine==null) return null;
        
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_anim_style_class(m_chart));
        }
      }      
      
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          sbyte retval;          
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          retval = Module.rc_chart_set_anim_style_class(m_chart , (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
          
          if (retval==0)
            throw new System.Exception("Animation style does not exist");          
        }        
      }   
    }
    
    /// <summary>
    /// A zero result from the engine is reported as a missing layout file.
    /// </summary>
    public string LayoutSrc
    {
      get
      {
        if (m_turbine==null) return null;
        
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_layout(m_chart));
        }
      }
      
      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          sbyte retval;          
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          retval = Module.rc_chart_set_layout(m_chart, (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
          
          if (retval==0)
            throw new System.Exception("Layout not found: expecting a .settings file");
        }
        
      }
    }
                    
    /// <summary>
    /// Changing the subtype is not checked against series styles here. PrepareMedia checks that at
    /// the next generation and throws on a mismatch.
    /// </summary>
    public SubTypeEnum SubType
    {
        get
        {
            if (m_turbine==null) return SubTypeEnum.rcSubTypeCluster;

            unsafe 
            {
                return (SubTypeEnum) Module.rc_chart_get_subtype(m_chart);
            }
        }
        set
        {
            if (m_turbine==null) return;

            unsafe 
            {
              Module.rc_chart_set_subtype(m_chart,(int) value);
            }
        }
    }        
    
    /// <summary>
    /// Three axis bits share the chart display byte: 8 for both axes, 16 for horizontal and 32 for
    /// vertical. Background uses 1, AxesBackground 2 and AxesGrid 4 of the same byte. The getter
    /// checks 8 first, so 40 (8+32) reads as Both. Otherwise, with 32 set the last expression gives
    /// 2, and without it gives 3, which is then cast to the enum.
    /// </summary>
    public AxesDisplayEnum AxesDisplay
    {
      get
      {
        if (m_turbine==null) return AxesDisplayEnum.rcAxesDisplayNone;
        
        int displayed;
        unsafe
        {
          displayed = Module.rc_chart_get_display(m_chart);          
        }
        
        if ((displayed & 8)!=0)
          return AxesDisplayEnum.rcAxesDisplayBoth;
        else if ((displayed & 16)!=0)
          return AxesDisplayEnum.rcAxesDisplayHorizontal;
        else
                return (AxesDisplayEnum) ( (~(displayed >> 5) & 1) | 2);
      }
      
      // Clears the other axis bits and sets one, keeping the remaining bits. For example, 13
      // (8+4+1) set to Vertical gives (13 & ~24) | 32 = 37. Any other enum value clears all three
      // axis bits.
      set
      {
        if (m_turbine==null) return;
                
        unsafe
        {
          int baseDisplayed;
        
          baseDisplayed = Module.rc_chart_get_display(m_chart);
          
          switch(value)
          {
            case AxesDisplayEnum.rcAxesDisplayBoth:
                baseDisplayed = (baseDisplayed & ~48) | 8;
                break;
            case AxesDisplayEnum.rcAxesDisplayHorizontal:
                baseDisplayed = (baseDisplayed & ~40) | 16;
                break;
            case AxesDisplayEnum.rcAxesDisplayVertical:
                baseDisplayed = (baseDisplayed & ~24) | 32;
                break;
            default:
                baseDisplayed = baseDisplayed & ~56;
                break;
          }
          
          Module.rc_chart_set_display(m_chart,(byte) baseDisplayed );
        }
      }
    }
        
    /// <summary>
    /// Bit 1 of the same display byte as AxesDisplay, updated by read-modify-write so the axis and
    /// grid bits survive.
    /// </summary>
    public bool Background
    {
      get 
      {
        if (m_turbine==null) return false;
        
        unsafe 
        {
          return ((Module.rc_chart_get_display(m_chart) & 1) !=0);
        }
      }

      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          Int32 displayed;
          displayed = Module.rc_chart_get_display(m_chart);
          if (value==true)
            displayed = displayed | 1;
          else
            displayed = displayed & ~1;

          Module.rc_chart_set_display(m_chart,(byte) displayed);
        }
      }
    }    
    
    /// <summary>
    /// Bit 2 of the display byte. The shift leaves the result 0 or 1 before the test.
    /// </summary>
    public bool AxesBackground
    {
      get 
      {
        if (m_turbine==null) return false;
        
        unsafe 
        {
          return ((Module.rc_chart_get_display(m_chart) & 2) >> 1 !=0);
        }
      }

      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          Int32 displayed;
          displayed = Module.rc_chart_get_display(m_chart);
          if (value==true)
            displayed = displayed | 2;
          else
            displayed = displayed & ~2;

          Module.rc_chart_set_display(m_chart,(byte) displayed);
        }
      }
    }    
    
    /// <summary>
    /// Bit 4 of the display byte, updated the same way as Background and AxesBackground.
    /// </summary>
    public bool AxesGrid
    {
      get 
      {
        if (m_turbine==null) return false;
        
        unsafe 
        {
          return ((Module.rc_chart_get_display(m_chart) & 4) >> 2 !=0);
        }
      }

      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          Int32 displayed;
          displayed = Module.rc_chart_get_display(m_chart);
          if (value==true)
            displayed = displayed | 4;
          else
            displayed = displayed & ~4;

          Module.rc_chart_set_display(m_chart,(byte) displayed);
        }
      }
    }        
    
    /// <summary>
    /// ThreeDAngle, ThreeDDepth and UndefThreeD have no m_turbine check and pass m_chart directly.
    /// </summary>
    public Int32 ThreeDAngle
    {
      set
      {
        Module.rc_chart_set_3d_angle(m_chart,value);
      }
    }    
    
    
    public Int32 ThreeDDepth
    {
      set
      {
        Module.rc_chart_set_3d_depth(m_chart,value);
      }
    }      
    
    public void UndefThreeD()
    {
      unsafe
      {
        Module.rc_chart_undef_3d(m_chart);
      }
    } 


    public LegendPositionEnum Legend
    {
        get
        {
          if (m_turbine==null) return LegendPositionEnum.rcLegendPosNone;

          unsafe 
          {
            return (LegendPositionEnum) Module.rc_chart_get_legend(m_chart);
          }
        }
        set
        {
          if (m_turbine==null) return;

          unsafe 
          {
            Module.rc_chart_set_legend(m_chart, (int) value);
          }
        }
    }    
          
    public string LinkTarget
    {
      get
      {
        if (m_turbine==null) return null;
        
        unsafe 
        {
          return new string( (char*) Module.rc_chart_get_link_target(m_chart));
        }
      }

      set
      {
        if (m_turbine==null) return;
        
        unsafe 
        {
          IntPtr i_value;
          i_value = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(value);
          Module.rc_chart_set_link_target(m_chart, (ushort *) i_value.ToPointer());
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_value);
        }
      }
    }    
    
    
    /// <summary>
    /// Returns the engine's result as a bool and never throws. Alpha is cast to byte, so 300
    /// becomes 44, and width and height are cast to uint, so -1 becomes 4294967295.
    /// </summary>
    public bool AddImage( string src, int x, int y, int width, int height, int angle, int alpha, string background, string placepoint)
    {
        unsafe 
        {
          IntPtr i_src, i_placepoint,i_background;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);
          i_placepoint = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(placepoint);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), x,y,(uint) width,(uint) height,angle,(byte) alpha,(ushort *) i_background.ToPointer(),(ushort *) i_placepoint.ToPointer());
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_placepoint);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }
    }
    
    /// <summary>
    /// The shorter overloads pass null for the arguments they leave out. Starting here, placepoint
    /// is null.
    /// </summary>
    public bool AddImage( string src, int x, int y, int width, int height, int angle, int alpha, string background)
    {
        unsafe 
        {
          IntPtr i_src, i_background;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), x,y,(uint) width,(uint) height,angle,(byte) alpha,(ushort *) i_background.ToPointer(), null);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }    
    }

    public bool AddImage( string src, int x, int y, int width, int height, int angle, int alpha)
    {
        unsafe 
        {
          IntPtr i_src;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), x,y,(uint) width,(uint) height,angle,(byte) alpha,null, null); 
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }     
    }

    /// <summary>
    /// Alpha defaults to 100.
    /// </summary>
    public bool AddImage( string src, int x, int y, int width, int height, int angle)
    {
        unsafe 
        {
          IntPtr i_src;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), x,y,(uint) width,(uint) height,angle,100,null, null); 
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }    
    }

    /// <summary>
    /// Angle defaults to 0 and alpha to 100, with no background or placepoint.
    /// </summary>
    public bool AddImage( string src, int x, int y, int width, int height)
    {
        unsafe 
        {
          IntPtr i_src;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), x,y,(uint) width,(uint) height,0,100, null, null); 
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }    
    }
   
    /// <summary>
    /// Width and height of 0 are passed to the engine.
    /// </summary>
    public bool AddImage( string src, int x, int y)
    {
        unsafe 
        {
          IntPtr i_src;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), x,y,0,0,0,100, null, null); 
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }    
    }  

    /// <summary>
    /// Places the image at 0,0 with size 0,0, angle 0 and alpha 100.
    /// </summary>
    public bool AddImage( string src)
    {
        unsafe 
        {
          IntPtr i_src;          
          int ok;

          i_src  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(src);

          ok = Module.rc_chart_add_image(m_chart,(ushort *) i_src.ToPointer(), 0,0,0,0,0,100, null, null); 
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_src);
          
          return (ok!=0);
        }    
    }    
        

    /// <summary>
    /// Every overload passes three trailing zeros to the engine. Font size is cast to uint and
    /// alpha to byte, and the result comes back as a bool without throwing.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle, int alpha, string background, string placepoint, string font,int fontSize,string fontStyle)
    {
        unsafe 
        {
          IntPtr i_text, i_background, i_placepoint,i_font,i_style;          
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);
          i_font = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(font);
          i_style = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(fontStyle);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);
          i_placepoint = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(placepoint);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y, angle, (byte) alpha,(ushort *) i_background.ToPointer(), (ushort *) i_placepoint.ToPointer(),(ushort *) i_font.ToPointer(), (uint) fontSize, (ushort *) i_style.ToPointer(), 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_placepoint);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_font);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_style);
          
          return (ok!=0);
        }
    }

    /// <summary>
    /// The font style is passed as null.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle, int alpha, string background, string placepoint, string font,int fontSize)
    {
        unsafe 
        {
          IntPtr i_text, i_background, i_placepoint,i_font;          
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);
          i_font = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(font);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);
          i_placepoint = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(placepoint);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y, angle, (byte) alpha,(ushort *) i_background.ToPointer(), (ushort *) i_placepoint.ToPointer(),(ushort *) i_font.ToPointer(), (uint) fontSize, null,0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_placepoint);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_font);
          
          return (ok!=0);
        }
    }

    /// <summary>
    /// The font size is passed as 0 and the style as null.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle, int alpha, string background, string placepoint,string font)
    {
        unsafe 
        {
          IntPtr i_text, i_background, i_placepoint,i_font;          
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);
          i_font = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(font);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);
          i_placepoint = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(placepoint);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y, angle, (byte) alpha,(ushort *) i_background.ToPointer(), (ushort *) i_placepoint.ToPointer(),(ushort *) i_font.ToPointer(), 0, null,0, 0, 0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_placepoint);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_font);
          
          return (ok!=0);
        }
    }
    
    /// <summary>
    /// Font, size and style are all left to the engine: null, 0 and null.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle, int alpha, string background, string placepoint)
    {
        unsafe 
        {
          IntPtr i_text, i_background, i_placepoint;          
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);
          i_placepoint = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(placepoint);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y, angle, (byte) alpha, (ushort *) i_background.ToPointer(), (ushort *) i_placepoint.ToPointer(),null,0,null, 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_placepoint);
          
          return (ok!=0);
        }
    }

    /// <summary>
    /// Placepoint is null as well.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle, int alpha, string background)
    {
        unsafe 
        {
          IntPtr i_text, i_background;          
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);
          i_background = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(background);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y,angle, (byte) alpha,(ushort *) i_background.ToPointer(), null,null, 0,null, 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_background);
          
          return (ok!=0);
        }
    }
    
    /// <summary>
    /// Only text, position, angle and alpha are given, and everything else is null or 0.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle, int alpha)
    {
        unsafe 
        {
          IntPtr i_text;
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y,angle, (byte) alpha, null, null,null,0,null, 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          return (ok!=0);
        }
    }  

    /// <summary>
    /// Alpha defaults to 100, the same default AddImage uses.
    /// </summary>
    public bool AddText( string text, int x, int y, int angle)
    {
        unsafe 
        {
          IntPtr i_text;
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y,angle, 100, null, null,null,0,null, 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          
          return (ok!=0);
        }
    }  
        
    /// <summary>
    /// Angle defaults to 0.
    /// </summary>
    public bool AddText( string text, int x, int y)
    {
        unsafe 
        {
          IntPtr i_text;
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), x,y,0, 100, null, null,null,0,null, 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          
          return (ok!=0);
        }
    }      

    /// <summary>
    /// Places the text at 0,0 with angle 0 and alpha 100.
    /// </summary>
    public bool AddText( string text)
    {
        unsafe 
        {
          IntPtr i_text;
          int ok;

          i_text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(text);

          ok = Module.rc_chart_add_text(m_chart, (ushort *) i_text.ToPointer(), 0,0,0, 100, null, null,null,0,null, 0, 0,0);
          
          System.Runtime.InteropServices.Marshal.FreeHGlobal(i_text);
          
          return (ok!=0);
        }
    }  
    
    /// <summary>
    /// Returns the value Init read from the AppDomain, which is null before Init has run.
    /// </summary>
    [System.ComponentModel.Browsable(false),System.ComponentModel.Description("BaseDirectory Location")]
    public string BaseDirectory
    {
      get
      {
        return m_baseDirectory;
      }
    }
    
    /// <summary>
    /// Asks the engine through m_turbine, with no null check.
    /// </summary>
    [System.ComponentModel.Description("Fonts used")]
    public string FontList
    {
        get
        {
            unsafe
            {
               return new string (  (char *) Module.rc_turbine_get_font_list(m_turbine));
            }
        }
    }  
    
    /// <summary>
    /// Returns null when there is no engine and the engine's text otherwise. A null pointer from
    /// the engine becomes an empty string.
    /// </summary>
    public string getVar(string name)
    {
      if (m_turbine==null) return null;
      
      unsafe
      {  
        char * retval;
        IntPtr i_name; 
        
        i_name  = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(name);
        retval = (char *) Module.rc_chart_get_varstr(m_chart, (ushort *) i_name.ToPointer());
        System.Runtime.InteropServices.Marshal.FreeHGlobal(i_name);        
        
        return new string (retval);
      }
    }
      
    public bool GenerateHTMLFirst()
    {
      return GenerateHTMLFirst("");
    }

    /// <summary>
    /// If the query string already has rcmedia, it generates the requested media. Otherwise it
    /// points media.url back at the same URL with rcmedia=1 added and generates HTML. For example,
    /// "/c.aspx" becomes "/c.aspx?rcmedia=1" and "/c.aspx?id=3" becomes
    /// "/c.aspx?id=3&amp;rcmedia=1", so a request to that URL takes the first branch.
    /// </summary>
    protected bool GenerateHTMLFirst(string mediaType)
    {
      HttpContext context = HttpContext.Current;
      if (context==null || context.Request==null) return false;

      if (context.Request.QueryString["rcmedia"]!=null)
        return Generate(mediaType);

      string url = context.Request.RawUrl;
      // The choice between "?" and "&" depends only on whether the raw URL already contains a
      // question mark.
      set_Var("media.url", url + (url.IndexOf('?')>=0 ? "&" : "?") + "rcmedia=1");
      return Generate("html");
    }
    
    /// <summary>
    /// Builds fixed header lines separated by &lt;br/&gt; for HTML display, then appends the
    /// engine's runtime configuration text. It does not check m_turbine.
    /// </summary>
    [System.ComponentModel.Browsable(false),System.ComponentModel.Description("Get Configuration Information")]
    public string Info
    {
      get
      {
		StringBuilder buffer = new StringBuilder();        
		buffer.AppendFormat("{0} {1} (.NET)<br/>\n","Rich Chart Server for .NET","Registered"); 
		buffer.AppendFormat("Version: {0}<br/>\n","1.0.128");        
		buffer.Append("Copyright 2005, Contoso Charts");    
		buffer.Append("<br/>\n<br/>\n");
		
	    unsafe
	    {        
            buffer.Append(new string  ((char *) Module.rc_turbine_get_runtime_config_info(m_turbine)));
	    }		
		return buffer.ToString();
      }
    }               
   
    /// <summary>
    /// Re-initializes the existing chart through the engine while keeping the same engine and chart
    /// pointers. Fields such as m_compress and m_log are left as they are.
    /// </summary>
    public bool Reset()
    {
     if (m_turbine==null) return false;
     
     unsafe
     {  
      Module.rc_chart_init(m_chart);  
      return true;     
     }
    }               
    
    [System.ComponentModel.Category("Media"),System.ComponentModel.DescriptionAttribute("Media Width"),System.ComponentModel.DefaultValue("550")]
    public int  MediaWidth
    {
        // Reads the engine's media width once the engine exists, and the 550 field only before
        // that.
        get 
        {
          if (m_turbine==null) return m_width;
          unsafe
          {  
            return Module.rc_chart_get_media_width(m_chart);
          }
        }                
    }

    [System.ComponentModel.Category("Media"),System.ComponentModel.DescriptionAttribute("Media Height"),System.ComponentModel.DefaultValue("400")]
    public int  MediaHeight
    {
        get 
        {
          if (m_turbine==null) return m_height;
          unsafe
          {  
            return Module.rc_chart_get_media_height(m_chart);
          }
        }                
    }    
        
    /// <summary>
    /// The getter reads media.compress back from the engine as an integer. The setter ignores
    /// values outside 0 to 9 without error, so 12 keeps the previous level, while 0 to 9 updates
    /// both the field and the engine.
    /// </summary>
    [System.ComponentModel.Category("Media"),System.ComponentModel.DescriptionAttribute("Media Compression Rate. Valid range is from 0 (no compression) to 9 (maximum compression)"),System.ComponentModel.DefaultValue("1")]
    public int  Compress
    {
        get 
        {
          if (m_turbine==null) return m_compress; 
          
          return getVarInt("media.compress");
        }
        set
        {
          if (value>=0 && value<=9)
          {
            m_compress=value;
            set_Var("media.compress",value);
          }
        }         
    }    
    
    /// <summary>
    /// The getter goes through getVarBool, and the setter stores true or false as 1 or 0 through
    /// set_Var.
    /// </summary>
    [System.ComponentModel.Category("Media"),System.ComponentModel.DescriptionAttribute("Media is Protected from editing?"),System.ComponentModel.DefaultValue("true")]
    public bool Protect
    {
        get 
        {
          if (m_turbine==null) return m_protect;
          
          return getVarBool("media.protect");        
        }
        set
        {
          m_protect=value;
          set_Var("media.protect",value);
        }         
    }        
    
    
    
    /// <summary>
    /// Stored as text. The getter returns the engine's media.flash.version once the engine exists.
    /// </summary>
    [System.ComponentModel.Category("Media"),System.ComponentModel.DescriptionAttribute("Flash Version"),System.ComponentModel.DefaultValue("6")]
    public string FlashVersion
    {
        get 
        {
          if (m_turbine==null) return m_flashVersion;          
          return getVar("media.flash.version");     
        }
        set
        {
          
          m_flashVersion=value;            
          
          set_Var("media.flash.version",value);
        }         
    }    
    
    /// <summary>
    /// The setter writes both the field and system.log, so the value survives for Init to replay
    /// when set before the engine exists.
    /// </summary>
    [System.ComponentModel.Category("System"),System.ComponentModel.DescriptionAttribute("Type of Logging. Valid values are: errors, warnings or info or a combination of any"),System.ComponentModel.DefaultValue("errors, warnings")]
    public string Log
    {
        get 
        {
          if (m_turbine==null) return m_log;
          return getVar("system.log");           
        }
        set
        {
          m_log=value;    
          set_Var("system.log",value);
        }         
    } 
    
    /// <summary>
    /// Kept in the field and in system.logto, and PreInit starts it as "media".
    /// </summary>
    [System.ComponentModel.Category("System"),System.ComponentModel.DescriptionAttribute("Place to Log. Valid value is: file"),System.ComponentModel.DefaultValue("file")]
    public string LogTo
    {
        get 
        {
          if (m_turbine==null) return m_logTo;          
          return getVar("system.logto");     
        }
        set
        {
          m_logTo=value; 
          set_Var("system.logto",value);                                                        
        }         
    }         
        
    /// <summary>
    /// A plain field accessor. The value is only used when PrepareMedia passes it to the engine's
    /// key check.
    /// </summary>
    [System.ComponentModel.Browsable(false),System.ComponentModel.DescriptionAttribute("Development Key")]
    public string Key 
    {
      get 
      {
        return key;
      }
      set
      {
        key = value;
      }         
    }  
  }
} 
