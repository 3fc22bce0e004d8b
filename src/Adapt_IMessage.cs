using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;

public class Adapt_IMessage
{
    /// <summary>
    /// Host-side wrapper of a script message; the bindings hand scripts the instance it wraps.
    /// </summary>
    public class Adaptor : CrossBindingAdaptorType
    {
        ILTypeInstance m_kInstance;

        public Adaptor(ILTypeInstance instance)
        {
            m_kInstance = instance;
        }

        public ILTypeInstance ILInstance { get { return m_kInstance; } }
    }
}
