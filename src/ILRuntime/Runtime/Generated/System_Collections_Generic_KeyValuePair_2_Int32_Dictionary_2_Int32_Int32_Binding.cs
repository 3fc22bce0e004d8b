/*
 * Redirects the Key and Value getters of a KeyValuePair<int, Dictionary<int, int>> to compiled
 * handlers for interpreted code. Register performs the mapping and registers a factory for the
 * default struct. Each handler unboxes the struct from the this slot, reads one property and
 * writes the struct copy back through WriteBackInstance. It then frees the slot and reuses it for
 * the result. The int key is stored directly in the slot, while the dictionary is a reference and
 * is placed in the managed object list through PushObject.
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
    unsafe class System_Collections_Generic_KeyValuePair_2_Int32_Dictionary_2_Int32_Int32_Binding
    {
        /// <summary>
        /// Key is registered first here, so get_Key_0 and get_Value_1 are numbered in that order.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Type __type = typeof(System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>);



            // Public instance getters declared by KeyValuePair are what the two lookups below
            // need.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>);
            args = new Type[]{};
            // The empty type array picks the parameterless get_Key.
            method = type.GetMethod("get_Key", flag, null, args, null);
            // Calls from interpreted code to this getter now run get_Key_0 instead of a reflection
            // invoke.
            app.RegisterCLRMethodRedirection(method, get_Key_0);
            args = new Type[]{};
            method = type.GetMethod("get_Value", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Value_1);


            // The default struct has key 0 and a null dictionary.
            app.RegisterCLRCreateDefaultInstance(__type, () => new System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>());
        }

        /// <summary>
        /// Handlers work on an unboxed copy of the struct; this puts the copy back into the slot,
        /// field, static field or array element it came from.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method, IList<object> __mStack, ref System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>> instance_of_this_method)
        {
            // Resolving first means a slot that only refers to another slot is written through to
            // its target.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            switch(ptr_of_this_method->ObjectType)
            {
                case ILRuntime.Runtime.Stack.ObjectTypes.Object:
                    {
                        // Object case: the boxed struct at index Value in the managed list is
                        // replaced.
                        __mStack[ptr_of_this_method->Value] = instance_of_this_method;
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.FieldReference:
                    {
                        // The owner of the field is looked up by Value; ValueLow is the field
                        // index.
                        var ___obj = __mStack[ptr_of_this_method->Value];
                        if(___obj is ILRuntime.Runtime.Intepreter.ILTypeInstance)
                        {
                            ((ILRuntime.Runtime.Intepreter.ILTypeInstance)___obj)[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            // A compiled owner is handled through its CLRType, which sets field
                            // ValueLow on the ref-passed object.
                            var t = __domain.GetType(___obj.GetType()) as ILRuntime.CLR.TypeSystem.CLRType;
                            t.SetFieldValue(ptr_of_this_method->ValueLow, ref ___obj, instance_of_this_method);
                        }
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.StaticFieldReference:
                    {
                        // Value is the type id for a static field; script types keep statics in
                        // StaticInstance, CLR types set them through SetStaticFieldValue.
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
                        // The target array comes from the managed list and element ValueLow
                        // receives the copy.
                        var instance_of_arrayReference = __mStack[ptr_of_this_method->Value] as System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>[];
                        instance_of_arrayReference[ptr_of_this_method->ValueLow] = instance_of_this_method;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handler for Key; returns the int directly in the stack slot that held the struct.
        /// </summary>
        static StackObject* get_Key_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // With __esp at S+1, __ret and the this slot are both S, so after the call the stack
            // holds the key where the struct was.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // ToObject reads the slot, CheckCLRTypes adjusts it to CLR form, and the cast unboxes
            // a copy.
            System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>> instance_of_this_method = (System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>)typeof(System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Key;

            // ptr_of_this_method was replaced by its resolved target above; write-back and Free
            // need the original slot.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            __intp.Free(ptr_of_this_method);
            // Tagging the slot Integer and storing the key in Value needs no managed list entry;
            // returning __ret + 1 sets the new stack top.
            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Handler for Value; the result is a dictionary reference.
        /// </summary>
        static StackObject* get_Value_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Result and argument share slot S when __esp is S+1.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // Same unboxing as in get_Key_0; the local is a separate copy of the struct.
            System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>> instance_of_this_method = (System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>)typeof(System.Collections.Generic.KeyValuePair<System.Int32, System.Collections.Generic.Dictionary<System.Int32, System.Int32>>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Value;

            // Back to the unresolved this slot for write-back and Free.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            // The slot is freed before the result is written into it.
            __intp.Free(ptr_of_this_method);
            // Boxed to object so the adaptor check below looks at the runtime type.
            object obj_result_of_this_method = result_of_this_method;
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            // The dictionary, or null, is added to the managed object list and __ret refers to it;
            // the next free slot is returned.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }



    }
}
