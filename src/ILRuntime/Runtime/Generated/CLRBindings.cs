/*
 * Hooks a set of generated binding classes into an ILRuntime AppDomain. Unity calls
 * RegisterBindingAction before the first scene loads, which hands Initialize to CLRBindingUtils as
 * a callback. Initialize then passes that domain to each binding class's Register method in turn,
 * and Shutdown does nothing.
 */
namespace ILRuntime.Runtime.Generated
{
    class CLRBindings
    {
        /// <summary>
        /// BeforeSceneLoad runs this before Awake on any object in the first scene, so the callback
        /// is in place before scene scripts start.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void RegisterBindingAction()
        {
            // Initialize is passed as a delegate, not called, so CLRBindingUtils decides when it
            // runs and which AppDomain it gets.
            ILRuntime.Runtime.CLRBinding.CLRBindingUtils.RegisterBindingAction(Initialize);
        }
        public static void Initialize(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System_Collections_Generic_IEnumerable_1_Adapt_IMessage_Binding_Adaptor_Binding.Register(app);
            System_Collections_IEnumerator_Binding.Register(app);
            System_Collections_Generic_KeyValuePair_2_Int32_Adapt_IMessage_Binding_Adaptor_Binding.Register(app);

            System_Collections_Generic_KeyValuePair_2_Int32_Dictionary_2_Int32_Int32_Binding.Register(app);
            System_Convert_Binding.Register(app);

            System_Collections_Generic_KeyValuePair_2_ILTypeInstance_GameObject_Binding.Register(app);



            System_Collections_Generic_KeyValuePair_2_GameObject_Int32_Binding.Register(app);

            System_Console_Binding.Register(app);
            System_ComponentModel_DescriptionAttribute_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_String_String_Binding_Enumerator_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Type_IEnumerableAdaptor_Binding_EnumerableAdaptor_Binding.Register(app);
            System_Collections_ICollection_Binding.Register(app);
            System_Collections_IEnumerable_Binding.Register(app);
            System_Collections_Generic_EqualityComparer_1_String_Binding.Register(app);
            System_Collections_Generic_EqualityComparer_1_Int32_Binding.Register(app);
        }

        /// <summary>
        /// The body is empty, so nothing registered in Initialize is undone here.
        /// </summary>
        public static void Shutdown(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
        }
    }
}
