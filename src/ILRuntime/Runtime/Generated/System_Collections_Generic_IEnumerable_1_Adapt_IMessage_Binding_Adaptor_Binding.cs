/*
 * Redirects GetEnumerator on an IEnumerable of Adapt_IMessage.Adaptor so that interpreted code
 * gets the enumerator natively. Register looks up the interface method by name with no parameters
 * and maps it to the single handler here. The handler takes the sequence from the top slot, frees
 * that slot and pushes the enumerator in its place. When the enumerator is an adaptor, it pushes
 * the script-side instance instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Collections_Generic_IEnumerable_1_Adapt_IMessage_Binding_Adaptor_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::System.Collections.Generic.IEnumerable<global::Adapt_IMessage.Adaptor>);
            args = new Type[]{};
            method = type.GetMethod("GetEnumerator", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetEnumerator_0);
        }


        /// <summary>
        /// One slot goes in, holding the sequence at __esp - 1, and one slot comes out at the same
        /// position.
        /// </summary>
        static StackObject* GetEnumerator_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            

            var ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            global::System.Collections.Generic.IEnumerable<global::Adapt_IMessage.Adaptor> instance_of_this_method = (global::System.Collections.Generic.IEnumerable<global::Adapt_IMessage.Adaptor>)typeof(global::System.Collections.Generic.IEnumerable<global::Adapt_IMessage.Adaptor>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetEnumerator();

            object obj_result_of_this_method = result_of_this_method;
            // An adaptor wraps a script object, so its ILInstance is pushed instead, which gives
            // the script its own instance rather than the wrapper.
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }



    }
}
