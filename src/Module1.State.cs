/*
 * The module's static state, its native proxies and its logging: the members the other Module1
 * parts read and call.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal const string LogThresholdVariable = "PDM_LOG_LEVEL";

    internal static long currentState;
    internal static long defaultState = 1;
    internal static long initialState;
    internal static uint referenceCount;
    internal static uint registeredMessageId;
    internal static string messageName = "PdmIntegration.ModuleMessage";
    internal static int afy = 1;
    internal static int ayi;
    internal static int bcn;
    internal static int bgy;
    internal static int blb;
    internal static int bqs;
    internal static int bti;
    internal static int bve;
    internal static int SharedValue = 1;
    internal static int CrsValue;
    internal static int CyaValue;
    internal static int DbcValue;
    internal static int DefaultCih = 1;
    internal static int Cih;
    internal static ComparerTag DefaultComparerTag;
    internal static Guid CbtId;
    internal static Guid CbrId;
    internal static Guid CbpId;
    internal static bool CanCopyIfNeed;
    internal static bool CanGetTfrFiles;

    /// <summary>
    /// The module's start, once before its first use, as its load would: capability probes, ids,
    /// the static values copied from their sources, the message id and the exit handler.
    /// </summary>
    static Module1()
    {
        InitializeCapabilityFlags();
        InitializeCbtId();
        InitializeCbrId();
        InitializeCbpId();
        InitializeCih();
        InitializeCrs();
        InitializeCya();
        InitializeDbc();
        InitializeBlb();
        InitializeBqs();
        InitializeBti();
        InitializeBve();
        SyncAyiWithAfy();
        SyncBcnWithAfy();
        SyncBgyWithAfy();
        CopyDefaultToCurrentState();
        CopyDefaultToInitialState();
        RegisterModuleMessage();
        RegisterExitHandler();
    }

    /// <summary>Drops one owner of a native proxy; the last owner frees it.</summary>
    internal static void DestroyProxy(TFPDMProxy* proxy)
    {
        if (proxy->m_extraReferences > 0)
        {
            proxy->m_extraReferences = proxy->m_extraReferences - 1;
            return;
        }
        DeletePointer(proxy);
    }

    /// <summary>
    /// Adds an owner to a native proxy whose pointer was just copied into a second slot, so that
    /// DestroyProxy on each slot later frees the proxy exactly once, at the last of them.
    /// </summary>
    internal static void AddProxyReference(TFPDMProxy* proxy)
    {
        proxy->m_extraReferences = proxy->m_extraReferences + 1;
    }

    /// <summary>Copies a storage reference into a slot, which becomes one more owner of it.</summary>
    internal static void CopyStorageRef(StorageRef* target, StorageRef* source)
    {
        CopyRetained((AssemblyTreeProxyHandle*)target, (AssemblyTreeProxyHandle*)source);
    }

    internal static void ReleaseStorageRef(StorageRef* storageRef)
    {
        ReleaseNativeHandle((AssemblyTreeProxyHandle*)storageRef);
        *(long*)storageRef = 0L;
    }

    /// <summary>A work object reference is a GCHandle slot like any other.</summary>
    internal static void FreeGcHandle(NativeResourceRef* reference)
    {
        FreeGcHandle((ObjectHandle*)reference);
    }

    internal static ModuleHandle GetCurrentModuleHandle()
    {
        return typeof(Module1).Module.ModuleHandle;
    }

    /// <summary>The module's last reference is gone: its static state goes with it.</summary>
    internal static void OnLastReferenceReleased()
    {
        DestroyStaticState();
    }

    /// <summary>Returns the state to the initial one and forgets the registered message id.</summary>
    internal static void DestroyStaticState()
    {
        TFLog(TFLogSeverity.Trace, "Destroying the module's static state");
        currentState = initialState;
        registeredMessageId = 0u;
    }

    internal static void CopyDbColumn(TFPDMDBColumn* column, PdmRecord12* record)
    {
        *(long*)column = *(long*)record;
    }

    internal static void CopyDbValue(TFPDMDValue* value, PdmRecord14* record)
    {
        *(long*)value = *(long*)record;
    }

    internal static void TFLog(TFLogSeverity severity, string message)
    {
        if (TFLog_IsSeverityEnabled(severity))
        {
            TFLog_ForceWrite(severity, message);
        }
    }

    /// <summary>
    /// True from the threshold up. The threshold is the severity named by PDM_LOG_LEVEL (Trace,
    /// Information, Warning or Error), Warning when it is unset or names none of them.
    /// </summary>
    internal static bool TFLog_IsSeverityEnabled(TFLogSeverity severity)
    {
        if (!Enum.TryParse(Environment.GetEnvironmentVariable(LogThresholdVariable), true, out TFLogSeverity threshold))
        {
            threshold = TFLogSeverity.Warning;
        }
        return severity >= threshold;
    }

    internal static void TFLog_ForceWrite(TFLogSeverity severity, string message)
    {
        Console.Error.WriteLine("[" + severity + "] " + message);
    }
}
