/*
 * Generated redirections through which interpreted code calls System.Convert's ToInt32 and ToInt64
 * on the host. Each one reads its single argument from the slot just below the stack pointer and
 * converts it with the real Convert method. It then writes the result into that same slot and
 * returns the address one past it. So the stack pointer comes back where it was, with the argument
 * replaced by the result.
 */
namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using ILRuntime.CLR.Utils;

    internal partial class System_Convert_Binding
    {
        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt32_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // __ret and the argument pointer both point at esp − 1; the argument is copied into a
            // local before __ret is written, so writing the result over it loses nothing.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // A double spans Value and ValueLow of its slot.
            System.Double @value = *(double*)&ptr_of_this_method->Value;

            // Convert.ToInt32(double) rounds to the nearest integer, and halves go to the even
            // one: 2.5 gives 2, 3.5 gives 4 and −1.5 gives −2; NaN or a value outside the Int32
            // range throws OverflowException.
            var result_of_this_method = System.Convert.ToInt32(@value);

            // An int fills Value only; ValueLow is not cleared, so it keeps the upper half of the
            // double argument.
            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt32_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // A float occupies only the four bytes of Value, so ValueLow is not read.
            System.Single @value = *(float*)&ptr_of_this_method->Value;

            // The float is widened to double and rounded the same way: 0.5f gives 0 and 1.5f gives
            // 2.
            var result_of_this_method = System.Convert.ToInt32(@value);

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt32_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Int64 @value = *(long*)&ptr_of_this_method->Value;

            // There is no truncation: a long outside the Int32 range, such as 2147483648, throws
            // OverflowException rather than wrapping.
            var result_of_this_method = System.Convert.ToInt32(@value);

            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        static unsafe ILRuntime.Runtime.Stack.StackObject* ToInt64_4(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);


            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.Int64 @value = *(long*)&ptr_of_this_method->Value;

            // ToInt64 of a long returns it unchanged, so the 8 bytes written back are the ones
            // just read.
            var result_of_this_method = System.Convert.ToInt64(@value);

            // The long goes back as a Long slot, spanning Value and ValueLow.
            __ret->ObjectType = ILRuntime.Runtime.Stack.ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }
    }
}
