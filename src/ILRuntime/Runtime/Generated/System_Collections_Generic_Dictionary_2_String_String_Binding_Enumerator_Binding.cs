/*
 * Lets interpreted code step through a Dictionary<string, string> enumerator by redirecting its
 * Current getter and MoveNext to native calls, and registers a factory for its default value.
 * Register looks up each method by reflection with an empty parameter list and maps it to a
 * handler. Each handler reads the enumerator struct from the slot just below the stack top and
 * calls the real member on that copy. It then hands the copy to WriteBackInstance so the new
 * position is stored back where the struct came from. Finally it writes its result into that same
 * slot.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Collections_Generic_Dictionary_2_String_String_Binding_Enumerator_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits the lookups to members declared on the enumerator type itself
            // rather than inherited ones.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator);
            args = new Type[]{};
            method = type.GetMethod("get_Current", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Current_0);
            args = new Type[]{};
            method = type.GetMethod("MoveNext", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MoveNext_1);


            // Registers a factory that returns a default-constructed enumerator for this struct
            // type.
            app.RegisterCLRCreateDefaultInstance(type, () => new global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator());
        }

        /// <summary>
        /// Stores a possibly changed struct copy back into the location the stack slot refers to.
        /// The slot is first resolved through any reference and then dispatched on its kind. A
        /// plain object slot is replaced in __mStack at Value. A field reference sets field
        /// ValueLow on the owner at __mStack[Value]. A static field reference sets field ValueLow
        /// on type Value. An array reference sets element ValueLow of the array at __mStack[Value].
        /// For any other kind nothing is written.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method, IList<object> __mStack, ref global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator instance_of_this_method)
        {
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);

            switch(ptr_of_this_method->ObjectType)
            {
                case ObjectTypes.Object:
                    {
                        __mStack[ptr_of_this_method->Value] = instance_of_this_method;
                    }
                    break;
                case ObjectTypes.FieldReference:
                    {
                        var ___obj = __mStack[ptr_of_this_method->Value];
                        if(___obj is ILRuntime.Runtime.Intepreter.ILTypeInstance)
                        {
                            ((ILRuntime.Runtime.Intepreter.ILTypeInstance)___obj)[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            // The owner here is a native object rather than an interpreted
                            // instance, so its CLR type wrapper is looked up to set the field.
                            var ___type = __domain.GetType(___obj.GetType()) as ILRuntime.CLR.TypeSystem.CLRType;
                            ___type.SetFieldValue(ptr_of_this_method->ValueLow, ref ___obj, instance_of_this_method);
                        }
                    }
                    break;
                case ObjectTypes.StaticFieldReference:
                    {
                        var ___type = __domain.GetType(ptr_of_this_method->Value);
                        if(___type is ILRuntime.CLR.TypeSystem.ILType)
                        {
                            ((ILRuntime.CLR.TypeSystem.ILType)___type).StaticInstance[ptr_of_this_method->ValueLow] = instance_of_this_method;
                        }
                        else
                        {
                            ((ILRuntime.CLR.TypeSystem.CLRType)___type).SetStaticFieldValue(ptr_of_this_method->ValueLow, instance_of_this_method);
                        }
                    }
                    break;
                case ObjectTypes.ArrayReference:
                    {
                        var instance_of_arrayReference = __mStack[ptr_of_this_method->Value] as global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator[];
                        instance_of_arrayReference[ptr_of_this_method->ValueLow] = instance_of_this_method;
                    }
                    break;
            }
        }


        /// <summary>
        /// Handler for Current. The only argument is the enumerator at __esp - 1, and the result
        /// goes to the same place, so __ret and the instance slot are the same address.
        /// </summary>
        static StackObject* get_Current_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // Enumerator is a struct, so this local is a copy of the stored value, and changes to
            // it reach the script only through WriteBackInstance.
            global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator instance_of_this_method = (global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator)typeof(global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
                        
            // Current is a KeyValuePair<string, string>, which is pushed below as an object.
            var result_of_this_method = instance_of_this_method.Current;
            // The write-back target is the original unresolved slot at __esp - 1, so
            // WriteBackInstance can follow the reference itself.
            var ___dst_instance_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ___dst_instance_of_this_method, __mStack, ref instance_of_this_method);
            // The instance slot is freed before PushObject overwrites it with the result, leaving
            // one slot in and one slot out.
            __intp.Free(___dst_instance_of_this_method);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for MoveNext, with the same one-slot layout as get_Current_0.
        /// </summary>
        static StackObject* MoveNext_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator instance_of_this_method = (global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator)typeof(global::System.Collections.Generic.Dictionary<System.String, System.String>.Enumerator).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
                        
            // MoveNext advances only the local copy. Without the write-back that follows, the
            // script's enumerator would stay at its old position and a loop over it would never
            // progress.
            var result_of_this_method = instance_of_this_method.MoveNext();
            var ___dst_instance_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ___dst_instance_of_this_method, __mStack, ref instance_of_this_method);
            __intp.Free(___dst_instance_of_this_method);

            // The bool is stored as an Integer slot, 1 for true and 0 for false. With __esp = S,
            // the result sits at S - 1 and S is returned as the new top.
            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }



    }
}
