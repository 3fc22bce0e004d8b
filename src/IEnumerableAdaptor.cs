using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;

public class IEnumerableAdaptor
{
    /// <summary>
    /// Host-side wrapper of a script enumerable; the bindings hand scripts the instance it wraps.
    /// </summary>
    public class EnumerableAdaptor : CrossBindingAdaptorType
    {
        ILTypeInstance m_kInstance;

        public EnumerableAdaptor(ILTypeInstance instance)
        {
            m_kInstance = instance;
        }

        public ILTypeInstance ILInstance { get { return m_kInstance; } }
    }
}
