/*
 * Declares managed views of COM interfaces so that the runtime can call into a scheduling COM
 * server: Task exposes one task's fields and outline operations, Tasks is an indexable, enumerable
 * collection of Task, and View and Window expose a name or caption. Code starts from a Task or
 * Tasks reference handed out by the server and walks outlines and dependencies by hopping between
 * the two, since several Task properties return Tasks and OutlineParent returns a Task. No member
 * has a body: each call goes to the COM object, and a failing HRESULT surfaces as an exception,
 * not a return value.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.MSProject
{
    /// <summary>
    /// The Guid is the interface identifier the runtime asks the COM object for when a reference is
    /// cast to Task, so it must match the server's identifier exactly. ComImport marks the
    /// interface as implemented by COM, not by managed code. DefaultMember names UniqueID, the
    /// member that carries DispId(0) below.
    /// </summary>
    [Guid("000C0C3F-0000-0000-C000-000000000046")]
    [ComImport]
    [DefaultMember("UniqueID")]
    public interface Task
    {
        /// <summary>
        /// DispId is the dispatch identifier that late-bound callers use to reach this member. It
        /// is repeated on the property and on each accessor, so all three copies must stay equal.
        /// Work is marshaled as a VARIANT, so the getter returns whatever runtime type the server
        /// puts in it; check the type or use Convert before casting, because an unboxing cast to
        /// the wrong type throws InvalidCastException.
        /// </summary>
        [DispId(188743680)]
        object Work
        {
            // InternalCall with the Runtime code type marks the accessor as having no IL, so the
            // runtime itself performs the call into the COM object. Every accessor and method in
            // these interfaces carries this pairing.
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743680)]
            get;
            // [param: In] marshals the value only from caller to server, so nothing is copied back
            // into the argument after the call. The boxed .NET value is converted into a VARIANT
            // on the way.
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743680)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Uses the same VARIANT marshaling as Work. Only the DispId tells the two apart, so
        /// copying a property block without changing every DispId would make both properties reach
        /// the same server member.
        /// </summary>
        [DispId(188743681)]
        object BaselineWork
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743681)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743681)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Strings are converted to and from BSTR on each call, so every read allocates a new .NET
        /// string. A null .NET string is passed as a null BSTR.
        /// </summary>
        [DispId(188743694)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188743694)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743694)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188743696)]
        string WBS
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188743696)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743696)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Only a getter is declared, so assigning ID in C# fails at compile time rather than at
        /// the server.
        /// </summary>
        [DispId(188743703)]
        int ID
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743703)]
            get;
        }

        /// <summary>
        /// A VARIANT value; the caller must inspect the runtime type of what comes back before
        /// relying on it, as with Work.
        /// </summary>
        [DispId(188743704)]
        object Milestone
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743704)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743704)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Marshaled like Work. The .NET type produced depends on the VARIANT type the server
        /// returns, not on anything declared here.
        /// </summary>
        [DispId(188743709)]
        object Duration
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743709)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743709)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Declared as dynamic, so conversions and member access on the result bind at runtime. For
        /// example, `int p = task.PercentComplete;` compiles, but if the VARIANT arrives as a
        /// double it throws RuntimeBinderException, because double has no implicit conversion to
        /// int.
        /// </summary>
        [DispId(188743712)]
        dynamic PercentComplete
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743712)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743712)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Start and Finish use the same VARIANT marshaling, so on read the caller has to check and
        /// convert the result before doing arithmetic on it.
        /// </summary>
        [DispId(188743715)]
        object Start
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743715)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743715)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(188743716)]
        object Finish
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743716)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743716)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// ActualStart and ActualFinish are separate members with their own DispIds from Start and
        /// Finish. Writing one pair goes through a different server member than the other pair.
        /// </summary>
        [DispId(188743721)]
        object ActualStart
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743721)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743721)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(188743722)]
        object ActualFinish
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743722)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743722)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// The Baseline date pair is also held as VARIANT. The string forms BaselineStartText and
        /// BaselineFinishText further down are distinct members with their own DispIds.
        /// </summary>
        [DispId(188743723)]
        object BaselineStart
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743723)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743723)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(188743724)]
        object BaselineFinish
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743724)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743724)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// A 16-bit integer passes as-is, so no MarshalAs is needed. The setter is one route for
        /// changing the level; OutlineIndent and OutlineOutdent are separate calls, and reading
        /// this property afterwards shows what the server applied.
        /// </summary>
        [DispId(188743765)]
        short OutlineLevel
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743765)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743765)]
            [param: In]
            set;
        }

        /// <summary>
        /// DispId(0) is the standard default-member identifier, so a late-bound invoke on the
        /// object with no member name reaches UniqueID. This matches the DefaultMember attribute on
        /// Task. It is read-only here.
        /// </summary>
        [DispId(0)]
        int UniqueID
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
        }

        /// <summary>
        /// Read-only and dynamic, so any use of the result is bound at runtime, as with
        /// PercentComplete.
        /// </summary>
        [DispId(188743772)]
        dynamic Summary
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743772)]
            get;
        }

        /// <summary>
        /// Read-only VARIANT, so the caller converts the value after reading it.
        /// </summary>
        [DispId(188743773)]
        object Created
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743773)]
            get;
        }

        /// <summary>
        /// Read-only BSTR, so it can be read for display or matching but never assigned through
        /// this interface.
        /// </summary>
        [DispId(188743782)]
        string OutlineNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188743782)]
            get;
        }

        /// <summary>
        /// Returns a Tasks interface pointer that the runtime wraps for .NET use. Children can be
        /// listed with foreach, and a whole subtree can be reached by reading OutlineChildren again
        /// on each child.
        /// </summary>
        [DispId(188743817)]
        Tasks OutlineChildren
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(188743817)]
            get;
        }

        /// <summary>
        /// PredecessorTasks and SuccessorTasks both return Tasks. A traversal that follows them
        /// repeatedly and must not visit a task twice can key on each task's UniqueID.
        /// </summary>
        [DispId(188743819)]
        Tasks PredecessorTasks
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(188743819)]
            get;
        }

        [DispId(188743821)]
        Tasks SuccessorTasks
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(188743821)]
            get;
        }

        /// <summary>
        /// Returns an interface pointer wrapped as Assignments; this file declares no members for
        /// that type.
        /// </summary>
        [DispId(188743886)]
        Assignments Assignments
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(188743886)]
            get;
        }

        /// <summary>
        /// Takes no arguments and returns nothing, so the only sign of failure is an exception
        /// raised from the server's HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(188743916)]
        void Delete();

        /// <summary>
        /// Returns a single Task interface pointer, so upward navigation goes one level per call.
        /// </summary>
        [DispId(188743918)]
        Task OutlineParent
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(188743918)]
            get;
        }

        /// <summary>
        /// Flag18 and Flag20 are dynamic VARIANT properties, so values written through them are
        /// boxed into a VARIANT and reads bind at runtime.
        /// </summary>
        [DispId(188743979)]
        dynamic Flag18
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743979)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743979)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(188743981)]
        dynamic Flag20
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188743981)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743981)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// A double passes directly as an 8-byte real, so no MarshalAs is needed on either
        /// accessor.
        /// </summary>
        [DispId(188743996)]
        double Number20
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743996)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743996)]
            [param: In]
            set;
        }

        /// <summary>
        /// Text11 through Text30 are identical BSTR read-write blocks that differ only by DispId.
        /// Adding another field means copying a block and setting all three DispId attributes in it
        /// to the new value.
        /// </summary>
        [DispId(188743997)]
        string Text11
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188743997)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743997)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188743998)]
        string Text12
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188743998)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743998)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188743999)]
        string Text13
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188743999)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188743999)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188744000)]
        string Text14
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744000)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744000)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188744001)]
        string Text15
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744001)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744001)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188744006)]
        string Text20
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744006)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744006)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188744007)]
        string Text21
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744007)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744007)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188744016)]
        string Text30
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744016)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744016)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// OutlineIndent and OutlineOutdent take no arguments and act on this task inside the
        /// server. Failures arrive as exceptions, and OutlineLevel or OutlineParent can be read
        /// afterwards to see the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(188744035)]
        void OutlineIndent();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(188744036)]
        void OutlineOutdent();

        /// <summary>
        /// Read-only BSTR. Inside this interface the name Guid refers to this property, while the
        /// [Guid] attribute on the interface still resolves to the attribute type because it
        /// appears in attribute position.
        /// </summary>
        [DispId(188744823)]
        string Guid
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744823)]
            get;
        }

        /// <summary>
        /// Read-write dynamic VARIANT, bound at runtime like the other dynamic members.
        /// </summary>
        [DispId(188744959)]
        dynamic Active
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [DispId(188744959)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744959)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// BaselineStartText and BaselineFinishText are plain string members, separate from the
        /// VARIANT-typed BaselineStart and BaselineFinish.
        /// </summary>
        [DispId(188744979)]
        string BaselineStartText
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744979)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744979)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(188744980)]
        string BaselineFinishText
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(188744980)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(188744980)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    /// <summary>
    /// Inherits IEnumerable so that foreach works through GetEnumerator below. The Guid must match
    /// the server's collection interface for a cast to Tasks to succeed.
    /// </summary>
    [Guid("000C0C40-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Tasks : IEnumerable
    {
        /// <summary>
        /// Read-only count. It is read from the server on each access, so it reflects any additions
        /// made since the last read.
        /// </summary>
        [DispId(65525)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(65525)]
            get;
        }

        /// <summary>
        /// IndexerName only renames the indexer in metadata from Item to UniqueID; C# callers still
        /// write tasks[i]. What the int selects is decided by the server, and no bounds check
        /// happens on the managed side, so a bad index surfaces as an exception from the server.
        /// </summary>
        [IndexerName("UniqueID")]
        [DispId(65521)]
        Task this[[In] int Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(65521)]
            get;
        }

        /// <summary>
        /// Both parameters are optional VARIANTs. When a C# caller omits one, the compiler passes
        /// Type.Missing and the runtime sends a missing-argument VARIANT. For example,
        /// tasks.Add("Design") sends Name and leaves Before missing, and tasks.Add() sends both as
        /// missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(65526)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Task Add([In][Optional][MarshalAs(UnmanagedType.Struct)] object Name, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Before);

        /// <summary>
        /// DispId(-4) is the standard identifier for a collection's enumerator. The custom
        /// marshaler adapts the server's IEnumVARIANT into an IEnumerator, so foreach yields each
        /// element as object, to be cast to Task. The marshaler is found by the assembly-qualified
        /// name in the string, which must resolve at runtime for enumeration to work.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// DefaultMember names Name, which carries DispId(0), so a default-member invoke on a View
    /// reaches Name.
    /// </summary>
    [Guid("103EF3DC-9FCE-4611-8C8B-F306C8881CA5")]
    [DefaultMember("Name")]
    [ComImport]
    public interface View
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Returns a PjItemType value marshaled as an integer. An integer the enum does not name
        /// still arrives as a cast enum value rather than causing an error.
        /// </summary>
        [DispId(2)]
        PjItemType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(2)]
            get;
        }
    }

    /// <summary>
    /// InterfaceType value 2 is InterfaceIsIDispatch, so every call goes through IDispatch::Invoke
    /// and is looked up by DispId rather than by method slot position.
    /// </summary>
    [Guid("00020B02-0000-0000-C000-000000000046")]
    [DefaultMember("Caption")]
    [InterfaceType((short)2)]
    [ComImport]
    public interface Window
    {
        /// <summary>
        /// No MarshalAs is needed because strings on COM interfaces default to BSTR. DispId(0)
        /// makes Caption the default member, which matches the DefaultMember attribute on Window.
        /// </summary>
        [DispId(0)]
        string Caption
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            set;
        }
    }

    /// <summary>
    /// An event handler's signature must match this delegate exactly to subscribe. pj arrives as a
    /// COM interface pointer wrapped for .NET, and ID arrives as a plain int.
    /// </summary>
    public delegate void _EProjectApp2_ProjectAssignmentNewEventHandler([MarshalAs(UnmanagedType.Interface)] Project pj, int ID);
}
