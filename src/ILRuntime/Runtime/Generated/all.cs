/*
 * Redirects a fixed set of base-library calls to hand-written handlers for the ILRuntime
 * interpreter: ICollection.Count, IEnumerable.GetEnumerator, IEnumerator.MoveNext and Current,
 * DescriptionAttribute.Description, Console.ForegroundColor and WriteLine(string), and several
 * Convert overloads. Each binding class's Register looks up a method by reflection using its exact
 * parameter types and hands it, with a handler, to the AppDomain. Each handler reads its arguments
 * from the interpreter's evaluation stack, last argument topmost, and converts them to CLR values.
 * It then calls the real method and writes any result into the slot of the first argument or
 * instance. It returns the new stack top: one slot above that base when a value was produced, or
 * the base itself for void calls.
 */
namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    /// <summary>
    /// Binds the Count getter of the non-generic ICollection; C# properties compile to get_
    /// methods, which is why Register looks up get_Count by that name.
    /// </summary>
    internal class System_Collections_ICollection_Binding
    {
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits the lookup to members declared on the type itself, while Public,
            // NonPublic, Instance and Static together admit any of those; Count is declared on
            // ICollection, so it is found.
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.ICollection);
            // An empty Type array selects the parameterless overload; GetMethod returns null when
            // no method matches the name and exact parameter types.
            args = new Type[] { };
            method = type.GetMethod("get_Count", flag, null, args, null);
            // Links the reflected getter to get_Count_0, so the interpreter runs that handler when
            // script code reads ICollection.Count.
            app.RegisterCLRMethodRedirection(method, get_Count_0);
        }


        /// <summary>
        /// __esp points one past the topmost stack slot, and __mStack holds the managed objects
        /// that object slots refer to; the handler returns the stack top left after the call.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_Count_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // The instance is the only stack entry, so the result overwrites its slot: with the
            // instance at __esp - 1, __ret is that same slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // ToObject resolves the slot to a CLR object through __mStack and CheckCLRTypes adapts
            // it to the target type; the cast throws InvalidCastException for a non-ICollection
            // value, and a null instance throws at the Count access below.
            System.Collections.ICollection instance_of_this_method = (System.Collections.ICollection)typeof(System.Collections.ICollection).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // Frees the instance slot, which __ret reuses for the result.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Count;

            // The count is stored as an Integer in the instance's old slot; returning __ret + 1
            // leaves exactly one value, so a stack whose top was __esp still ends at __esp.
            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }


    }
}

namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    /// <summary>
    /// Binds the parameterless GetEnumerator of the non-generic IEnumerable, the call a foreach
    /// over such a collection begins with.
    /// </summary>
    internal class System_Collections_IEnumerable_Binding
    {
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.IEnumerable);
            args = new Type[] { };
            method = type.GetMethod("GetEnumerator", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetEnumerator_0);
        }


        /// <summary>
        /// Pops the enumerable instance, calls GetEnumerator on it and pushes the resulting
        /// enumerator in the instance's place.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* GetEnumerator_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Collections.IEnumerable instance_of_this_method = (System.Collections.IEnumerable)typeof(System.Collections.IEnumerable).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetEnumerator();

            object obj_result_of_this_method = result_of_this_method;
            // When the enumerator is a CrossBindingAdaptorType, the script object it wraps
            // (ILInstance) is pushed instead of the adaptor, so script code gets back its own
            // instance.
            if (obj_result_of_this_method is ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)
            {    
                // PushObject stores the object in the __ret slot by way of __mStack and returns
                // the next free slot.
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }


    }
}

namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    /// <summary>
    /// Binds MoveNext and the Current getter of the non-generic IEnumerator, the two members a
    /// foreach loop calls on each step.
    /// </summary>
    internal class System_Collections_IEnumerator_Binding
    {
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.IEnumerator);
            args = new Type[] { };
            method = type.GetMethod("MoveNext", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MoveNext_0);
            // Each lookup builds a new empty array; get_Current is the compiled name of the
            // Current getter.
            args = new Type[] { };
            method = type.GetMethod("get_Current", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Current_1);
        }


        /// <summary>
        /// Pops the enumerator instance, advances it and pushes the returned bool in its place.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* MoveNext_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Collections.IEnumerator instance_of_this_method = (System.Collections.IEnumerator)typeof(System.Collections.IEnumerator).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MoveNext();

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            // Booleans travel on the interpreter stack as Integer slots, so true is written as 1
            // and false as 0.
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        /// <summary>
        /// Pops the enumerator instance and pushes its Current value, which is typed object and so
        /// can be any value, including null or a boxed struct.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_Current_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Collections.IEnumerator instance_of_this_method = (System.Collections.IEnumerator)typeof(System.Collections.IEnumerator).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Current;

            object obj_result_of_this_method = result_of_this_method;
            // Same adaptor unwrap as GetEnumerator, so an interpreted element wrapped in an
            // adaptor comes back as the script instance; these pushes pass true as PushObject's
            // last argument.
            if (obj_result_of_this_method is ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)
            {
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)obj_result_of_this_method).ILInstance, true);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, true);
        }


    }
}


namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    /// <summary>
    /// Binds the getter of DescriptionAttribute.Description.
    /// </summary>
    internal class System_ComponentModel_DescriptionAttribute_Binding
    {
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.ComponentModel.DescriptionAttribute);
            args = new Type[] { };
            method = type.GetMethod("get_Description", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Description_0);
        }


        /// <summary>
        /// Pops the attribute instance and pushes its Description string in the instance's slot.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_Description_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.ComponentModel.DescriptionAttribute instance_of_this_method = (System.ComponentModel.DescriptionAttribute)typeof(System.ComponentModel.DescriptionAttribute).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Description;

            // The string result goes straight to PushObject with no adaptor check.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }


    }
}



namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    /// <summary>
    /// Binds the ForegroundColor setter and the WriteLine(string) overload of Console, both static.
    /// </summary>
    internal class System_Console_Binding
    {
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Console);
            // A property setter compiles to set_ForegroundColor taking one ConsoleColor; the args
            // array must match that exactly for GetMethod to pick it.
            args = new Type[] { typeof(System.ConsoleColor) };
            method = type.GetMethod("set_ForegroundColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_ForegroundColor_0);
            // Only the WriteLine overload taking a single string is bound here, because GetMethod
            // matches the exact parameter list.
            args = new Type[] { typeof(System.String) };
            method = type.GetMethod("WriteLine", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, WriteLine_1);
        }


        /// <summary>
        /// Pops the color argument and assigns it to Console.ForegroundColor; no value is pushed.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* set_ForegroundColor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // A static setter has no instance slot, so the color is the only stack entry and __ret
            // is its slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The enum argument is read as an object through ToObject and CheckCLRTypes and then
            // unboxed by the cast to ConsoleColor.
            System.ConsoleColor @value = (System.ConsoleColor)typeof(System.ConsoleColor).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            System.Console.ForegroundColor = value;

            // A void call returns __ret without adding 1, which drops the argument and pushes
            // nothing: a top of __esp becomes __esp - 1.
            return __ret;
        }

        /// <summary>
        /// Pops one string and writes it to the console; like the setter, it leaves nothing on the
        /// stack.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* WriteLine_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // A null string is passed on as is; Console.WriteLine(string) then writes an empty
            // line.
            System.String value = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            System.Console.WriteLine(value);

            return __ret;
        }
    }
}


namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    internal partial class System_Convert_Binding
    {
        /// <summary>
        /// Registers the Convert overloads: ToInt32 for double, float, long, string, bool and
        /// object, plus ToInt64(long), both ToBase64String overloads, ToByte(string, int) and
        /// FromBase64String. The number ending each handler name follows this order of
        /// registration.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Convert);
            args = new Type[] { typeof(System.Double) };
            method = type.GetMethod("ToInt32", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt32_0);
            args = new Type[] { typeof(System.Single) };
            method = type.GetMethod("ToInt32", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt32_1);
            args = new Type[] { typeof(System.Int64) };
            method = type.GetMethod("ToInt32", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt32_2);
            args = new Type[] { typeof(System.String) };
            method = type.GetMethod("ToInt32", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt32_3);
            // This array has the same contents as the one for ToInt32(long); only the method name
            // makes the lookup pick ToInt64 instead.
            args = new Type[] { typeof(System.Int64) };
            method = type.GetMethod("ToInt64", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt64_4);
            args = new Type[] { typeof(System.Boolean) };
            method = type.GetMethod("ToInt32", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt32_5);
            args = new Type[] { typeof(System.Byte[]) };
            method = type.GetMethod("ToBase64String", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToBase64String_6);
            // Three types select the ToBase64String(byte[], int, int) overload rather than the
            // one-argument form just above.
            args = new Type[] { typeof(System.Byte[]), typeof(System.Int32), typeof(System.Int32) };
            method = type.GetMethod("ToBase64String", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToBase64String_7);
            // A string plus an Int32 selects the ToByte overload that parses the text in a given
            // base.
            args = new Type[] { typeof(System.String), typeof(System.Int32) };
            method = type.GetMethod("ToByte", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToByte_8);
            args = new Type[] { typeof(System.String) };
            method = type.GetMethod("FromBase64String", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, FromBase64String_9);
            args = new Type[] { typeof(System.Object) };
            method = type.GetMethod("ToInt32", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToInt32_10);
        }
        /// <summary>
        /// Pops one string and pushes Convert.ToInt32 of it; for example "42" gives 42. Null gives
        /// 0, and text that isn't a number or doesn't fit an int throws out of the handler.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt32_3(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @value = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = System.Convert.ToInt32(@value);

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Converts a bool argument to 0 or 1 and pushes it as an Integer.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt32_5(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // A bool argument sits in an Integer slot, so it is read straight from Value without
            // ToObject; only exactly 1 counts as true, e.g. 1 gives 1 and 0 gives 0.
            System.Boolean @value = ptr_of_this_method->Value == 1;

            var result_of_this_method = System.Convert.ToInt32(@value);

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Pops a byte array and pushes its Base64 text; three bytes encode to four characters.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToBase64String_6(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Byte[] inArray = (System.Byte[])typeof(System.Byte[]).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = System.Convert.ToBase64String(inArray);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Pops the array, offset and length and pushes the Base64 text of that range of the array.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToBase64String_7(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // With three arguments, __ret is __esp - 3, the slot of the first one (inArray), where
            // the result string is written.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);


            // Arguments are read from the top down, last parameter first: length at __esp - 1,
            // offset at __esp - 2, both plain Integer values.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Int32 length = ptr_of_this_method->Value;
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Int32 offset = ptr_of_this_method->Value;
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            System.Byte[] inArray = (System.Byte[])typeof(System.Byte[]).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // Only the array slot is read through ToObject and freed; the two integers are read
            // directly. E.g. a 5-byte array with offset 1 and length 3 encodes bytes 1 to 3 into 4
            // characters, and a range past the end throws ArgumentOutOfRangeException.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = System.Convert.ToBase64String(inArray, offset, length);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Pops a string and a base and pushes the parsed byte as an Integer.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToByte_8(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Two arguments: __ret is __esp - 2, the slot of the string, which receives the byte.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Int32 fromBase = ptr_of_this_method->Value;
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.String value = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Convert.ToByte parses value in base 2, 8, 10 or 16; for example ("ff", 16) gives
            // 255, while other bases or values outside the byte range throw.
            var result_of_this_method = System.Convert.ToByte(value, fromBase);

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Pops a Base64 string and pushes the decoded byte array as an object.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* FromBase64String_9(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String s = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Text that isn't valid Base64 throws FormatException and a null string throws
            // ArgumentNullException, in either case before anything is pushed.
            var result_of_this_method = System.Convert.FromBase64String(s);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Pops any object and pushes its Convert.ToInt32 value as an Integer.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt32_10(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The argument is taken as a plain object, so numbers, strings and other values reach
            // Convert in boxed form.
            System.Object value = typeof(System.Object).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // ToInt32(object) returns 0 for null and otherwise converts through IConvertible,
            // rounding halves to even: a boxed 3.7 gives 4 and 2.5 gives 2. A value without
            // IConvertible throws InvalidCastException.
            var result_of_this_method = System.Convert.ToInt32(value);

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }
    }
}
