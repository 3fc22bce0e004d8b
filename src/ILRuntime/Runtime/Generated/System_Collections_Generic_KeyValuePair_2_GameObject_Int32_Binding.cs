/*
 * Lets interpreted script code read the Key and Value of a KeyValuePair<GameObject, int> through
 * compiled handlers instead of reflection. Register finds the two property getters, maps each to a
 * static handler, and gives the runtime a factory for the default struct value. Each handler reads
 * the struct from the top stack slot and takes one property. It then has WriteBackInstance store
 * the struct copy back to the location that slot referred to, frees the slot and writes the result
 * into it. Register has to run on the AppDomain before script code calls these getters, or those
 * calls are not redirected.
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
    unsafe class System_Collections_Generic_KeyValuePair_2_GameObject_Int32_Binding
    {
        /// <summary>
        /// Called once per AppDomain; each getter found by reflection is tied to one handler, so a
        /// call the interpreter would make to that getter runs the handler instead.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Type __type = typeof(System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>);



            // Public plus Instance is what matches the property getters; DeclaredOnly keeps the
            // lookup to members KeyValuePair declares itself.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>);
            args = new Type[]{};
            // The empty argument type array selects the parameterless overload, which for a
            // property getter is the only one.
            method = type.GetMethod("get_Key", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Key_0);
            args = new Type[]{};
            method = type.GetMethod("get_Value", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Value_1);


            // Lets the runtime make a zeroed KeyValuePair (null key, 0 value) without reflection
            // when script code needs a default instance of this struct.
            app.RegisterCLRCreateDefaultInstance(__type, () => new System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>());
        }

        /// <summary>
        /// Because KeyValuePair is a struct, a handler works on a copy; this stores that copy back
        /// to the location the stack slot referred to. Any ObjectType other than the four handled
        /// cases leaves everything unchanged.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method, IList<object> __mStack, ref System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32> instance_of_this_method)
        {
            // The slot may hold a reference to another slot; resolving it first makes the switch
            // look at the real target.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            switch(ptr_of_this_method->ObjectType)
            {
                case ILRuntime.Runtime.Stack.ObjectTypes.Object:
                    {
                        // Plain object slot: Value is the index in the managed object list where
                        // the boxed struct lives.
                        __mStack[ptr_of_this_method->Value] = instance_of_this_method;
                    }
                    break;
                // Field of an object: Value indexes the owning object in the managed list,
                // ValueLow is the field index inside it.
                case ILRuntime.Runtime.Stack.ObjectTypes.FieldReference:
                    {
                        var ___obj = __mStack[ptr_of_this_method->Value];
                        if(___obj is ILRuntime.Runtime.Intepreter.ILTypeInstance)
                        {
                            ((ILRuntime.Runtime.Intepreter.ILTypeInstance)___obj)[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            // Owner is a compiled CLR object, so the field is set through its
                            // CLRType; ___obj is passed by ref so a struct owner receives the
                            // updated copy.
                            var t = __domain.GetType(___obj.GetType()) as ILRuntime.CLR.TypeSystem.CLRType;
                            t.SetFieldValue(ptr_of_this_method->ValueLow, ref ___obj, instance_of_this_method);
                        }
                    }
                    break;
                // Static field: here Value is a type id given to GetType, not a list index, and
                // ValueLow is the static field index.
                case ILRuntime.Runtime.Stack.ObjectTypes.StaticFieldReference:
                    {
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
                // Array element: Value indexes the array in the managed list, ValueLow is the
                // element position.
                case ILRuntime.Runtime.Stack.ObjectTypes.ArrayReference:
                    {
                        var instance_of_arrayReference = __mStack[ptr_of_this_method->Value] as System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>[];
                        instance_of_arrayReference[ptr_of_this_method->ValueLow] = instance_of_this_method;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handler for Key; the single stack argument is the struct instance (the this slot) and
        /// the returned pointer is the new stack top.
        /// </summary>
        static StackObject* get_Key_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // __ret and the this slot are the same place: with __esp at S+1 both are S, so the
            // result overwrites the consumed argument and stack depth is unchanged.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // ToObject turns the slot into an object, CheckCLRTypes brings it into CLR form, and
            // the cast unboxes a copy of the struct.
            System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32> instance_of_this_method = (System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>)typeof(System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Key;

            // Recomputed because ptr_of_this_method was replaced by the resolved target;
            // WriteBackInstance and Free need the original slot, and WriteBackInstance resolves it
            // again itself.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            // Free runs before the push so the slot can be reused for the result.
            __intp.Free(ptr_of_this_method);
            // GameObject is a reference type, so it goes into the managed object list via
            // PushObject rather than into the slot itself.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for Value; follows the same steps as get_Key_0 except for how the int result is
        /// stored.
        /// </summary>
        static StackObject* get_Value_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            //System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32> instance_of_this_method = (System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>)typeof(System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, System.Int32>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            __intp.Free(ptr_of_this_method);
            // An int result is written straight into the slot as an Integer, with no entry in the
            // managed list.
            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            // Returning one past __ret marks the result slot as the top of the stack.
            return __ret + 1;
        }



    }
}
