/*
 * Redirects three members of a Dictionary keyed by Type with EnumerableAdaptor values so that
 * interpreted code calls them natively: TryGetValue, Add and the parameterless constructor.
 * Register finds each one by reflection using exact parameter types, including a by-ref type for
 * TryGetValue's out parameter, and maps it to a handler. Each handler takes its arguments off the
 * interpreter stack from the top down, with the last argument at __esp - 1 and the dictionary
 * deepest. It then calls the real member, frees the consumed slots and writes any result at the
 * position of the first slot. TryGetValue also copies its out value back into whatever location
 * the script passed by reference.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Collections_Generic_Dictionary_2_Type_IEnumerableAdaptor_Binding_EnumerableAdaptor_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor>);
            // MakeByRefType is needed because reflection matches the out parameter only as the
            // by-ref type EnumerableAdaptor&, so a plain type array would find no matching
            // overload.
            args = new Type[]{typeof(global::System.Type), typeof(global::IEnumerableAdaptor.EnumerableAdaptor).MakeByRefType()};
            method = type.GetMethod("TryGetValue", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, TryGetValue_0);
            args = new Type[]{typeof(global::System.Type), typeof(global::IEnumerableAdaptor.EnumerableAdaptor)};
            method = type.GetMethod("Add", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Add_1);

            args = new Type[]{};
            // An empty type array selects the parameterless constructor, which is registered
            // through the same redirection table as ordinary methods.
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }


        /// <summary>
        /// Handler for TryGetValue(key, out value). From the top, __esp - 1 holds the reference for
        /// value, __esp - 2 the key and __esp - 3 the dictionary. __ret is __esp - 3, so the bool
        /// result replaces the dictionary slot.
        /// </summary>
        static StackObject* TryGetValue_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The current value behind the out reference is read here only because it is an
            // argument, since TryGetValue always overwrites it.
            global::IEnumerableAdaptor.EnumerableAdaptor @value = (global::IEnumerableAdaptor.EnumerableAdaptor)typeof(global::IEnumerableAdaptor.EnumerableAdaptor).CheckCLRTypes(__intp.RetriveObject(ptr_of_this_method, __mStack));

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            global::System.Type key = (global::System.Type)typeof(global::System.Type).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor> instance_of_this_method = (global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor>)typeof(global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
                        
            // On a miss, value becomes its default, and that default is still written back below.
            var result_of_this_method = instance_of_this_method.TryGetValue(key, out value);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            var ___ptr_of_this_method = ptr_of_this_method;
            // The out reference can point at a stack slot, an instance field, a static field or an
            // array element, and each case stores value there.
            switch(___ptr_of_this_method->ObjectType)
            {
                case ObjectTypes.StackObjectReference:
                    {
                        var ___dst = ILRuntime.Runtime.Intepreter.ILIntepreter.ResolveReference(ptr_of_this_method);
                        object ___obj = @value;
                        // Slot types at or above Object keep their value in __mStack, so the
                        // object is stored there. An adaptor is first unwrapped to its ILInstance
                        // so the script sees its own instance. Lower slot types hold values inline
                        // and get the value unboxed into them.
                        if(___dst->ObjectType >= ObjectTypes.Object)
                        {
                            if(___obj is ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)
                            {    
                                ___obj = ((ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)___obj).ILInstance;
                            }
                            __mStack[___dst->Value] = ___obj;
                        }
                        else
                        {
                            ILRuntime.Runtime.Intepreter.ILIntepreter.UnboxObject(___dst, ___obj, __mStack, __domain);
                        }
                    }
                    break;
                case ObjectTypes.FieldReference:
                    {
                        var ___obj = __mStack[___ptr_of_this_method->Value];
                        if(___obj is ILRuntime.Runtime.Intepreter.ILTypeInstance)
                        {
                            ((ILRuntime.Runtime.Intepreter.ILTypeInstance)___obj)[___ptr_of_this_method->ValueLow] = @value;
                        }
                        else
                        {
                            // The owner is a native object, so its CLR type wrapper is looked up
                            // to set field ValueLow.
                            var ___type = __domain.GetType(___obj.GetType()) as ILRuntime.CLR.TypeSystem.CLRType;
                            ___type.SetFieldValue(___ptr_of_this_method->ValueLow, ref ___obj, @value);
                        }
                    }
                    break;
                case ObjectTypes.StaticFieldReference:
                    {
                        var ___type = __domain.GetType(___ptr_of_this_method->Value);
                        if(___type is ILRuntime.CLR.TypeSystem.ILType)
                        {
                            ((ILRuntime.CLR.TypeSystem.ILType)___type).StaticInstance[___ptr_of_this_method->ValueLow] = @value;
                        }
                        else
                        {
                            ((ILRuntime.CLR.TypeSystem.CLRType)___type).SetStaticFieldValue(___ptr_of_this_method->ValueLow, @value);
                        }
                    }
                    break;
                case ObjectTypes.ArrayReference:
                    {
                        var instance_of_arrayReference = __mStack[___ptr_of_this_method->Value] as global::IEnumerableAdaptor.EnumerableAdaptor[];
                        instance_of_arrayReference[___ptr_of_this_method->ValueLow] = @value;
                    }
                    break;
            }

            // The three argument slots are freed only after the write-back, because the out
            // reference at __esp - 1 must stay valid while it is followed.
            __intp.Free(ptr_of_this_method);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            __intp.Free(ptr_of_this_method);



            // The result is encoded as Integer 1 or 0. Returning __ret + 1 leaves one slot where
            // there were three, so from __esp = S the new top is S - 2.
            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }


        /// <summary>
        /// Handler for Add(key, value). Each argument is read and its slot freed before the next
        /// deeper one, and the dictionary comes last.
        /// </summary>
        static StackObject* Add_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            global::IEnumerableAdaptor.EnumerableAdaptor @value = (global::IEnumerableAdaptor.EnumerableAdaptor)typeof(global::IEnumerableAdaptor.EnumerableAdaptor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            global::System.Type key = (global::System.Type)typeof(global::System.Type).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor> instance_of_this_method = (global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor>)typeof(global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // Dictionary.Add throws on a duplicate or null key. That exception leaves this handler
            // after all three slots have already been freed.
            instance_of_this_method.Add(key, value);

            // Add returns void, so nothing is pushed, and __ret, the old dictionary slot, becomes
            // the new top, which pops all three slots.
            return __ret;
        }


        /// <summary>
        /// Handler for the parameterless constructor. With no stack arguments, __ret equals __esp,
        /// and the new dictionary is pushed on top, growing the stack by one.
        /// </summary>
        static StackObject* Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = new global::System.Collections.Generic.Dictionary<global::System.Type, global::IEnumerableAdaptor.EnumerableAdaptor>();

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }



    }
}
