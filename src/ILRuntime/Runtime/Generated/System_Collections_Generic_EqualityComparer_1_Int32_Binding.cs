/*
 * Redirects the static Default getter and the Equals and GetHashCode methods of the int equality
 * comparer so that interpreted code calls the native ones. Register looks up each member by its
 * exact parameter types and maps it to a handler. The int arguments are stored inline in their
 * stack slots and read directly from Value. The comparer instance is converted from its slot and
 * then freed. Bool and int results are written as Integer slots at the comparer's position.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Collections_Generic_EqualityComparer_1_Int32_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::System.Collections.Generic.EqualityComparer<System.Int32>);
            args = new Type[]{};
            // Default is a static property, found through its getter name get_Default, and the
            // Static bit in flag is what lets it match.
            method = type.GetMethod("get_Default", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Default_0);
            args = new Type[]{typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("Equals", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Equals_1);
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("GetHashCode", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetHashCode_2);
        }


        /// <summary>
        /// No arguments are consumed, so __ret is __esp and the comparer is pushed as a new slot on
        /// top.
        /// </summary>
        static StackObject* get_Default_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = global::System.Collections.Generic.EqualityComparer<System.Int32>.Default;

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for Equals(x, y), with y at __esp - 1, x at __esp - 2 and the comparer at __esp
        /// - 3, which also receives the result.
        /// </summary>
        static StackObject* Equals_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The int is held inline in the slot's Value, so it needs no conversion and its slot
            // is not passed to Free.
            System.Int32 @y = ptr_of_this_method->Value;

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Int32 @x = ptr_of_this_method->Value;

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            global::System.Collections.Generic.EqualityComparer<System.Int32> instance_of_this_method = (global::System.Collections.Generic.EqualityComparer<System.Int32>)typeof(global::System.Collections.Generic.EqualityComparer<System.Int32>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // For example, x = 7 and y = 7 give true, which is stored below as Value 1 in the slot
            // at __esp - 3, and __esp - 2 is returned as the new top.
            var result_of_this_method = instance_of_this_method.Equals(x, y);

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        /// <summary>
        /// Handler for GetHashCode(obj), with obj at __esp - 1 and the comparer at __esp - 2, which
        /// is overwritten with the hash.
        /// </summary>
        static StackObject* GetHashCode_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Int32 @obj = ptr_of_this_method->Value;

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            global::System.Collections.Generic.EqualityComparer<System.Int32> instance_of_this_method = (global::System.Collections.Generic.EqualityComparer<System.Int32>)typeof(global::System.Collections.Generic.EqualityComparer<System.Int32>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetHashCode(obj);

            __ret->ObjectType = ObjectTypes.Integer;
            // The int hash is stored unchanged as the slot value, so two slots go in and one comes
            // out.
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }



    }
}
