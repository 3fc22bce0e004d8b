/*
 * Gives interpreted code compiled access to Key and Value of a KeyValuePair whose key is a script
 * object (ILTypeInstance) and whose value is a GameObject. Register binds both getters to static
 * handlers and registers a default-value factory. Each handler unboxes the struct from the this
 * slot, reads a property and writes the struct copy back through WriteBackInstance. It then frees
 * the slot and pushes the reference result into that same slot through PushObject. Both results
 * are reference types, so neither handler writes a value straight into the slot.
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
    unsafe class System_Collections_Generic_KeyValuePair_2_ILTypeInstance_GameObject_Binding
    {
        /// <summary>
        /// Value is looked up before Key here, which is why the handler suffixes are get_Value_0
        /// and get_Key_1; the numbers follow registration order, not property order.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Type __type = typeof(System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>);



            // Only public instance getters are needed; DeclaredOnly restricts the search to
            // KeyValuePair's own members.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>);
            args = new Type[]{};
            // An empty argument type array means the parameterless getter is matched.
            method = type.GetMethod("get_Value", flag, null, args, null);
            // From here on the interpreter runs get_Value_0 rather than invoking the CLR getter by
            // reflection.
            app.RegisterCLRMethodRedirection(method, get_Value_0);
            args = new Type[]{};
            method = type.GetMethod("get_Key", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Key_1);


            // Factory for the all-default struct, whose key and value are both null.
            app.RegisterCLRCreateDefaultInstance(__type, () => new System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>());
        }

        /// <summary>
        /// Copies the struct back to its source. A handler holds only an unboxed copy, so without
        /// this the source would not reflect any change made to that copy.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method, IList<object> __mStack, ref System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject> instance_of_this_method)
        {
            // Follows a slot that points at another slot so the ObjectType tested below is that of
            // the real storage.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            switch(ptr_of_this_method->ObjectType)
            {
                case ILRuntime.Runtime.Stack.ObjectTypes.Object:
                    {
                        // Replaces the boxed struct held at index Value of the managed list.
                        __mStack[ptr_of_this_method->Value] = instance_of_this_method;
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.FieldReference:
                    {
                        // ___obj is the object that owns the field; ValueLow below is the field's
                        // index within it.
                        var ___obj = __mStack[ptr_of_this_method->Value];
                        // Script objects take the new field value through their indexer, and
                        // compiled objects go through CLRType.SetFieldValue.
                        if(___obj is ILRuntime.Runtime.Intepreter.ILTypeInstance)
                        {
                            ((ILRuntime.Runtime.Intepreter.ILTypeInstance)___obj)[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            // GetType maps the CLR type of the owner to the runtime's CLRType,
                            // which knows how to set field ValueLow.
                            var t = __domain.GetType(___obj.GetType()) as ILRuntime.CLR.TypeSystem.CLRType;
                            t.SetFieldValue(ptr_of_this_method->ValueLow, ref ___obj, instance_of_this_method);
                        }
                    }
                    break;
                case ILRuntime.Runtime.Stack.ObjectTypes.StaticFieldReference:
                    {
                        // For a static field, Value holds the declaring type's id; a script type
                        // stores statics in StaticInstance, a CLR type through
                        // SetStaticFieldValue.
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
                        // The array is fetched from the managed list and element ValueLow
                        // overwritten.
                        var instance_of_arrayReference = __mStack[ptr_of_this_method->Value] as System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>[];
                        instance_of_arrayReference[ptr_of_this_method->ValueLow] = instance_of_this_method;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handler for Value; one argument in (the struct), one result out, in the same slot.
        /// </summary>
        static StackObject* get_Value_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // With __esp at S+1, both __ret and the this slot are S; the result overwrites the
            // argument.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            // The resolved pointer is used only for reading; the original slot is taken again
            // before the write-back.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // The cast unboxes, so instance_of_this_method is a copy and not the stored struct.
            System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject> instance_of_this_method = (System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>)typeof(System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Value;

            // Resets to the unresolved this slot, since Free must release that slot and
            // WriteBackInstance does its own resolving.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            __intp.Free(ptr_of_this_method);
            // PushObject stores the GameObject in the managed list and fills __ret with a
            // reference to it, returning the next free slot.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for Key; the same sequence as get_Value_0, only the property read differs.
        /// </summary>
        static StackObject* get_Key_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject> instance_of_this_method = (System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>)typeof(System.Collections.Generic.KeyValuePair<ILRuntime.Runtime.Intepreter.ILTypeInstance, UnityEngine.GameObject>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            // The key is an ILTypeInstance, a script object itself, so it is pushed as it is with
            // no adaptor unwrapping.
            var result_of_this_method = instance_of_this_method.Key;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            __intp.Free(ptr_of_this_method);
            // The result is left in the slot that held the struct, so the caller sees one value in
            // place of its argument.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }



    }
}
