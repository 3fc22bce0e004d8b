// Stand-in for the ILRuntime interpreter: only what the generated CLR bindings and App call. Not
// ILRuntime: it interprets no IL (LoadAssembly only takes in the hot-fix image). The stack is real
// memory of StackObject slots, with a long or double spanning Value and ValueLow and every kind
// from Object on holding its object in the managed list at index Value, so a redirection taken
// from the domain can be called with arguments pushed and its result read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Stack
{
    public enum ObjectTypes
    {
        Null,
        Integer,
        Long,
        Float,
        Double,
        StackObjectReference,
        StaticFieldReference,
        Object,
        FieldReference,
        ArrayReference,
    }

    public struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;
        public int ValueLow;

        public static unsafe object ToObject(StackObject* esp, Enviorment.AppDomain appdomain, IList<object> mStack)
        {
            switch (esp->ObjectType)
            {
                case ObjectTypes.Integer:
                    return esp->Value;
                case ObjectTypes.Long:
                    return *(long*)&esp->Value;
                case ObjectTypes.Float:
                    return *(float*)&esp->Value;
                case ObjectTypes.Double:
                    return *(double*)&esp->Value;
                case ObjectTypes.StackObjectReference:
                    return ToObject(ILIntepreter.ResolveReference(esp), appdomain, mStack);
                case ObjectTypes.StaticFieldReference:
                    {
                        var type = appdomain.GetType(esp->Value);
                        if (type is ILType ilType)
                            return ilType.StaticInstance[esp->ValueLow];
                        return ((CLRType)type).GetStaticFieldValue(esp->ValueLow);
                    }
                case ObjectTypes.Object:
                    return mStack[esp->Value];
                case ObjectTypes.FieldReference:
                    {
                        var owner = mStack[esp->Value];
                        if (owner is ILTypeInstance instance)
                            return instance[esp->ValueLow];
                        return ((CLRType)appdomain.GetType(owner.GetType())).GetFieldValue(esp->ValueLow, owner);
                    }
                case ObjectTypes.ArrayReference:
                    return ((Array)mStack[esp->Value]).GetValue(esp->ValueLow);
                default:
                    return null;
            }
        }
    }
}

namespace ILRuntime.CLR.Method
{
    public class CLRMethod { }
}

namespace ILRuntime.CLR.TypeSystem
{
    public interface IType { }

    public class ILType : IType
    {
        /// <summary>
        /// It has no setter and no constructor assigns it, so it is always null here; ILRuntime
        /// creates it for an interpreted type that has static fields.
        /// </summary>
        public ILTypeInstance StaticInstance { get; }
    }

    public class CLRType : IType
    {
        readonly Type m_Type;
        readonly int m_Hash;

        internal CLRType(Type type, int hash)
        {
            m_Type = type;
            m_Hash = hash;
        }

        // A field is named by its index in the type's own instance or static fields.
        FieldInfo Field(int index, BindingFlags kind)
        {
            return m_Type.GetFields(kind | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)[index];
        }

        internal object GetFieldValue(int index, object target) { return Field(index, BindingFlags.Instance).GetValue(target); }
        internal object GetStaticFieldValue(int index) { return Field(index, BindingFlags.Static).GetValue(null); }

        // target is boxed, so a struct owner takes the change.
        public void SetFieldValue(int index, ref object target, object value) { Field(index, BindingFlags.Instance).SetValue(target, value); }
        public void SetStaticFieldValue(int index, object value) { Field(index, BindingFlags.Static).SetValue(null, value); }

        // The hash is the type's id in the domain, what a StaticFieldReference holds in Value.
        public override int GetHashCode() { return m_Hash; }
    }
}

namespace ILRuntime.CLR.Utils
{
    public static class Extensions
    {
        // Converts what a slot held (an int for a bool, enum or small number) to the CLR type.
        public static object CheckCLRTypes(this Type pt, object obj)
        {
            if (obj == null)
                return null;
            if (pt.IsEnum)
                return Enum.ToObject(pt, obj);
            if (pt.IsPrimitive && obj.GetType() != pt)
                return pt == typeof(bool) ? (object)((int)obj == 1) : Convert.ChangeType(obj, pt);
            return obj;
        }
    }
}

namespace ILRuntime.Runtime.Enviorment
{
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);

    public delegate object CLRCreateDefaultInstanceDelegate();

    public interface CrossBindingAdaptorType
    {
        ILTypeInstance ILInstance { get; }
    }

    public class AppDomain
    {
        readonly Dictionary<Type, IType> m_ClrTypes = new Dictionary<Type, IType>();
        readonly Dictionary<int, IType> m_TypeTokens = new Dictionary<int, IType>();
        readonly List<byte[]> m_Assemblies = new List<byte[]>();

        public Dictionary<MethodBase, CLRRedirectionDelegate> RedirectMap { get; } = new Dictionary<MethodBase, CLRRedirectionDelegate>();
        public Dictionary<Type, CLRCreateDefaultInstanceDelegate> CreateDefaultInstanceMap { get; } = new Dictionary<Type, CLRCreateDefaultInstanceDelegate>();

        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            // A method this runtime does not have is skipped.
            if (mi != null)
                RedirectMap[mi] = func;
        }

        public void RegisterCLRCreateDefaultInstance(Type t, CLRCreateDefaultInstanceDelegate createDefaultInstance)
        {
            CreateDefaultInstanceMap[t] = createDefaultInstance;
        }

        public IType GetType(Type t)
        {
            if (!m_ClrTypes.TryGetValue(t, out var type))
            {
                type = new CLRType(t, m_TypeTokens.Count + 1);
                m_ClrTypes[t] = type;
                m_TypeTokens[type.GetHashCode()] = type;
            }
            return type;
        }

        public IType GetType(int hash)
        {
            m_TypeTokens.TryGetValue(hash, out var type);
            return type;
        }

        /// <summary>
        /// The symbol stream is never read, and the image is kept as raw bytes without being
        /// parsed, so no interpreted type or method becomes known; ILRuntime reads the types and
        /// methods from the image.
        /// </summary>
        public void LoadAssembly(Stream stream, Stream symbol)
        {
            var image = new MemoryStream();
            stream.CopyTo(image);
            m_Assemblies.Add(image.ToArray());
        }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    public class ILTypeInstance
    {
        readonly object[] m_Fields;

        public ILTypeInstance(int fieldCount) { m_Fields = new object[fieldCount]; }

        public object this[int index] { get { return m_Fields[index]; } set { m_Fields[index] = value; } }
    }

    public unsafe class ILIntepreter
    {
        readonly StackObject[] m_Slots = GC.AllocateArray<StackObject>(256, pinned: true);

        public ILIntepreter(Enviorment.AppDomain domain) { AppDomain = domain; }

        public Enviorment.AppDomain AppDomain { get; }
        public List<object> ManagedStack { get; } = new List<object>();
        public StackObject* StackBase { get { fixed (StackObject* slots = m_Slots) return slots; } }

        public static StackObject* Minus(StackObject* a, int b) { return a - b; }

        // A reference slot holds the address of the slot it refers to across Value and ValueLow.
        public static StackObject* ResolveReference(StackObject* esp) { return (StackObject*)*(long*)&esp->Value; }

        public static StackObject* GetObjectAndResolveReference(StackObject* esp)
        {
            return esp->ObjectType == ObjectTypes.StackObjectReference ? ResolveReference(esp) : esp;
        }

        public object RetriveObject(StackObject* esp, IList<object> mStack) { return StackObject.ToObject(esp, AppDomain, mStack); }

        // Drops the slot's object from the managed list when it is the last one there.
        public void Free(StackObject* esp)
        {
            if (esp->ObjectType >= ObjectTypes.Object && esp->Value == ManagedStack.Count - 1)
                ManagedStack.RemoveAt(esp->Value);
            esp->ObjectType = ObjectTypes.Null;
        }

        public static StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj, bool isBox = false)
        {
            if (obj == null)
            {
                esp->ObjectType = ObjectTypes.Null;
                return esp + 1;
            }
            if (!isBox && obj.GetType().IsPrimitive)
            {
                UnboxObject(esp, obj, mStack, null);
                return esp + 1;
            }
            esp->ObjectType = ObjectTypes.Object;
            esp->Value = mStack.Count;
            mStack.Add(obj);
            return esp + 1;
        }

        // Writes a value into a slot of the kind its type uses.
        public static void UnboxObject(StackObject* esp, object obj, IList<object> mStack, Enviorment.AppDomain domain)
        {
            switch (obj)
            {
                case long l:
                    esp->ObjectType = ObjectTypes.Long;
                    *(long*)&esp->Value = l;
                    break;
                case float f:
                    esp->ObjectType = ObjectTypes.Float;
                    *(float*)&esp->Value = f;
                    break;
                case double d:
                    esp->ObjectType = ObjectTypes.Double;
                    *(double*)&esp->Value = d;
                    break;
                case bool b:
                    esp->ObjectType = ObjectTypes.Integer;
                    esp->Value = b ? 1 : 0;
                    break;
                case IConvertible c when obj.GetType().IsPrimitive:
                    esp->ObjectType = ObjectTypes.Integer;
                    esp->Value = c.ToInt32(null);
                    break;
                case null:
                    esp->ObjectType = ObjectTypes.Null;
                    break;
                default:
                    esp->ObjectType = ObjectTypes.Object;
                    esp->Value = mStack.Count;
                    mStack.Add(obj);
                    break;
            }
        }
    }
}

namespace ILRuntime.Runtime.CLRBinding
{
    public static class CLRBindingUtils
    {
        static Action<Enviorment.AppDomain> s_BindingAction;

        public static void RegisterBindingAction(Action<Enviorment.AppDomain> action) { s_BindingAction = action; }

        // Runs the generated CLRBindings.Initialize that registered itself, if one did.
        public static void Initialize(Enviorment.AppDomain appdomain)
        {
            if (s_BindingAction != null)
                s_BindingAction(appdomain);
        }
    }
}
