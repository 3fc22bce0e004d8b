/*
 * Binds Key and Value of a KeyValuePair<int, Adapt_IMessage.Adaptor> to compiled handlers so
 * interpreted code reads them without reflection. Register maps the getters and registers a
 * factory for the default struct. Each handler unboxes the struct, reads a property, writes the
 * struct copy back with WriteBackInstance and frees the this slot. It then places the result in
 * that slot. The int key is written directly as an Integer. A value that is a cross-binding
 * adaptor is replaced by the script instance it wraps, so interpreted code gets its own object
 * back rather than the adaptor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Collections_Generic_KeyValuePair_2_Int32_Adapt_IMessage_Binding_Adaptor_Binding
    {
        /// <summary>
        /// Must be called on the AppDomain before interpreted code uses these getters; the handler
        /// numbering follows the order of the registrations below.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Type __type = typeof(System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>);



            // Matches public instance members declared on KeyValuePair itself, enough to find the
            // two property getters.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>);
            args = new Type[]{};
            // No argument types, so the parameterless get_Value is chosen.
            method = type.GetMethod("get_Value", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Value_0);
            args = new Type[]{};
            method = type.GetMethod("get_Key", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Key_1);


            // The default struct has key 0 and a null value.
            app.RegisterCLRCreateDefaultInstance(__type, () => new System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>());
        }

        /// <summary>
        /// Stores the handler's copy of the struct back where the stack slot pointed, since
        /// unboxing gave the handler a separate copy.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method, IList<object> __mStack, ref System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor> instance_of_this_method)
        {
            // If the slot is a reference to another slot, the switch must act on the target, not
            // the reference.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            switch(ptr_of_this_method->ObjectType)
            {
                case ILRuntime.Runtime.Stack.ObjectTypes.Object:
                    {
                        // Value is the index of the boxed struct in the managed object list.
                        __mStack[ptr_of_this_method->Value] = instance_of_this_method;
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.FieldReference:
                    {
                        // Owner object of the field, fetched from the managed list; ValueLow names
                        // the field within it.
                        var ___obj = __mStack[ptr_of_this_method->Value];
                        if(___obj is ILRuntime.Runtime.Intepreter.ILTypeInstance)
                        {
                            ((ILRuntime.Runtime.Intepreter.ILTypeInstance)___obj)[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            // For a compiled owner the runtime type is looked up so the field can
                            // be set by index; passing ___obj by ref lets a struct owner be
                            // updated.
                            var t = __domain.GetType(___obj.GetType()) as ILRuntime.CLR.TypeSystem.CLRType;
                            t.SetFieldValue(ptr_of_this_method->ValueLow, ref ___obj, instance_of_this_method);
                        }
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.StaticFieldReference:
                    {
                        // Here Value identifies a type, not a list entry; which setter is used
                        // depends on whether that type is a script or CLR type.
                        var t = __domain.GetType(ptr_of_this_method->Value);
                        if(t is ILRuntime.CLR.TypeSystem.ILType)
                        {
                            ((ILRuntime.CLR.TypeSystem.ILType)t).StaticInstance[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            ((ILRuntime.CLR.TypeSystem.CLRType)t).SetStaticFieldValue(ptr_of_this_method->ValueLow, instance_of_this_method);
                        }
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.ArrayReference:
                    {
                        // Element ValueLow of the array stored at index Value is overwritten with
                        // the copy.
                        var instance_of_arrayReference = __mStack[ptr_of_this_method->Value] as System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>[];
                        instance_of_arrayReference[ptr_of_this_method->ValueLow] = instance_of_this_method;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handler for Value; reads the adaptor from the struct and hands the caller the script
        /// object behind it when there is one.
        /// </summary>
        static StackObject* get_Value_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<System.Int32, Adapt_IMessage.Adaptor>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // __ret equals the this slot: with __esp at S+1 both are S, so one argument is
            // replaced by one result.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // Converted through ToObject and CheckCLRTypes, then unboxed into a local copy.
            System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor> instance_of_this_method = (System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>)typeof(System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Value;

            // The original, unresolved slot is needed again because ptr_of_this_method was
            // overwritten by the resolved pointer.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            __intp.Free(ptr_of_this_method);
            // Boxed to object so the adaptor test below applies to the runtime type of the value.
            object obj_result_of_this_method = result_of_this_method;
            // An adaptor is the CLR-side wrapper of a script object; pushing its ILInstance keeps
            // script code working with the object it created.
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            // A value that is not an adaptor is pushed unchanged, and a null value takes this
            // path.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for Key; the key is an int, so nothing goes into the managed object list.
        /// </summary>
        static StackObject* get_Key_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<System.Int32, Adapt_IMessage.Adaptor>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // The unboxing cast gives a copy; the stored struct changes only through
            // WriteBackInstance.
            System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor> instance_of_this_method = (System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>)typeof(System.Collections.Generic.KeyValuePair<System.Int32, global::Adapt_IMessage.Adaptor>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Key;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // Writes the copy back before the slot is freed and reused.
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            __intp.Free(ptr_of_this_method);
            // The int result is stored in the slot itself and tagged Integer; __ret + 1 then
            // becomes the new stack top.
            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }



    }
}
