/*
 * Runs the CLR redirections registered in an ILRuntime AppDomain the way the interpreter calls
 * them. Method finds the exact overload by reflection. Call pushes plain arguments above a
 * reserved local slot, and PushLocation writes by-reference slots for the five cases in Locations.
 * Invoke then runs the RedirectMap entry and reads any result from the new stack top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.CLRBinding;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;
using StringEnumerator = System.Collections.Generic.Dictionary<string, string>.Enumerator;

/// <summary>
/// Host-side storage for the struct enumerator. The "host field" case points at Enumerator and the
/// "static field" case at Static, and both start as the same unstarted copy.
/// </summary>
public class EnumeratorHolder
{
    public StringEnumerator Enumerator;
    public static StringEnumerator Static;
}

public class AdaptorHolder
{
    public IEnumerableAdaptor.EnumerableAdaptor Adaptor;
    public static IEnumerableAdaptor.EnumerableAdaptor Static;
}

/// <summary>
/// Calls the redirections of a domain that CLRBindings.Initialize filled, as the interpreter
/// does: arguments pushed on the stack, the result read from the top. Slot 0 is a script local.
/// </summary>
public unsafe class BindingTests
{
    /// <summary>
    /// DeclaredOnly limits GetMethod to members declared on the given type itself. An interface
    /// such as ICollection must therefore be named directly to find get_Count.
    /// </summary>
    const BindingFlags Declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
    readonly AppDomain m_Domain = new AppDomain();
    readonly ILIntepreter m_Intp;
    readonly StackObject* m_Local;

    public BindingTests()
    {
        // Runs the assembly's load-time initializers before the bindings are registered into
        // m_Domain. The interpreter is built only after the domain is filled.
        EngineHost.RunInitializeOnLoadMethods(typeof(App).Assembly);
        CLRBindingUtils.Initialize(m_Domain);
        m_Intp = new ILIntepreter(m_Domain);
        m_Local = m_Intp.StackBase;
        // Slot 0 gets a placeholder object so that m_Local->Value indexes ManagedStack. SetLocal
        // later replaces the object at that index, and argument slots start one above.
        ILIntepreter.PushObject(m_Local, m_Intp.ManagedStack, new object(), true);
    }

    /// <summary>
    /// Any name but ".ctor" must match its parameter types exactly. For example,
    /// Method(typeof(Convert), "ToInt32", typeof(double)) yields only the double overload, and that
    /// MethodBase is the RedirectMap key.
    /// </summary>
    static MethodBase Method(Type type, string name, params Type[] args)
    {
        return name == ".ctor" ? type.GetConstructor(args) : type.GetMethod(name, Declared, null, args, null);
    }

    StackObject* Args { get { return m_Local + 1; } }

    public static readonly TheoryData<string> Locations = new TheoryData<string> { "local", "script field", "host field", "static field", "array element" };

    /// <summary>
    /// esp is one past the last pushed argument. A redirection pops its arguments, so a void method
    /// returns Args itself and gives type Null and a null result. Otherwise the result sits at ret
    /// - 1: its ObjectType is read, ToObject converts it, and only then does Free release the slot.
    /// </summary>
    object Invoke(MethodBase method, StackObject* esp, out ObjectTypes type)
    {
        var ret = m_Domain.RedirectMap[method](m_Intp, esp, m_Intp.ManagedStack, null, false);
        type = ret == Args ? ObjectTypes.Null : (ret - 1)->ObjectType;
        if (ret == Args)
            return null;
        var result = StackObject.ToObject(ret - 1, m_Domain, m_Intp.ManagedStack);
        m_Intp.Free(ret - 1);
        return result;
    }

    object Call(MethodBase method, params object[] args)
    {
        return Call(method, out _, args);
    }

    /// <summary>
    /// Arguments go up from Args in call order, with the instance first for instance methods. Each
    /// PushObject returns the next free slot.
    /// </summary>
    object Call(MethodBase method, out ObjectTypes type, params object[] args)
    {
        var esp = Args;
        foreach (var arg in args)
            esp = ILIntepreter.PushObject(esp, m_Intp.ManagedStack, arg);
        return Invoke(method, esp, out type);
    }

    /// <summary>
    /// Replaces the object the local slot refers to, not the slot, so a "local" reference made by
    /// PushLocation sees the new value.
    /// </summary>
    void SetLocal(object value) { m_Intp.ManagedStack[m_Local->Value] = value; }

    // Writes a reference to the named location into the slot, as ldloca, ldflda, ldsflda or
    // ldelema would.
    void PushLocation(StackObject* esp, string location, object owner)
    {
        switch (location)
        {
            // The slot holds the raw address of slot 0 in its 64-bit value.
            case "local":
                esp->ObjectType = ObjectTypes.StackObjectReference;
                *(long*)&esp->Value = (long)m_Local;
                return;
            // Value names the owner's type by the hash code of its ILRuntime type, and ValueLow 0
            // selects the field index.
            case "static field":
                esp->ObjectType = ObjectTypes.StaticFieldReference;
                esp->Value = m_Domain.GetType(owner.GetType()).GetHashCode();
                esp->ValueLow = 0;
                return;
            default:
                // The owner is pushed to get a managed-stack index in Value. The slot is then
                // retagged as an array or field reference with index 0, which matches array[0],
                // script[0] or the holder's instance field.
                ILIntepreter.PushObject(esp, m_Intp.ManagedStack, owner, true);
                esp->ObjectType = location == "array element" ? ObjectTypes.ArrayReference : ObjectTypes.FieldReference;
                esp->ValueLow = 0;
                return;
        }
    }

    [Fact]
    public void InitializeFillsTheDomainWithRedirectionsToTheClrMembers()
    {
        // 2.6 rounds to 3 and comes back in an Integer slot. "ff" in base 16 parses to 255.
        // get_Count is called on a three-item List<int>.
        Assert.Equal(3, Call(Method(typeof(Convert), "ToInt32", typeof(double)), out var type, 2.6d));
        Assert.Equal(ObjectTypes.Integer, type);
        Assert.Equal(255, Call(Method(typeof(Convert), "ToByte", typeof(string), typeof(int)), "ff", 16));
        Assert.Equal(3, Call(Method(typeof(ICollection), "get_Count"), new List<int> { 4, 5, 6 }));
    }

    [Fact]
    public void EveryMethodFoundAndEveryDefaultInstanceIsRegistered()
    {
        // 38 lookups in the 15 classes, all of which this runtime has.
        Assert.Equal(38, m_Domain.RedirectMap.Count);
        Assert.DoesNotContain(null, m_Domain.RedirectMap.Keys);
        // Exactly five types have a default-instance factory. The KeyValuePair factory must return
        // the default pair.
        Assert.Equal(5, m_Domain.CreateDefaultInstanceMap.Count);
        Assert.Equal(new KeyValuePair<int, Adapt_IMessage.Adaptor>(), m_Domain.CreateDefaultInstanceMap[typeof(KeyValuePair<int, Adapt_IMessage.Adaptor>)]());
        Assert.IsType<StringEnumerator>(m_Domain.CreateDefaultInstanceMap[typeof(StringEnumerator)]());
    }

    [Fact]
    public void ConvertHandlersReadTheirOwnOverloadsArgument()
    {
        var convert = typeof(Convert);
        // 2.5f becomes 2 because Convert rounds halves to the even neighbour. 1L << 40 does not
        // fit an int, so ToInt64 returns it in a Long slot.
        Assert.Equal(2, Call(Method(convert, "ToInt32", typeof(float)), 2.5f));
        Assert.Equal(7, Call(Method(convert, "ToInt32", typeof(long)), 7L));
        Assert.Equal(1L << 40, Call(Method(convert, "ToInt64", typeof(long)), out var type, 1L << 40));
        Assert.Equal(ObjectTypes.Long, type);
        Assert.Equal(42, Call(Method(convert, "ToInt32", typeof(string)), "42"));
        Assert.Equal(1, Call(Method(convert, "ToInt32", typeof(bool)), true));
        Assert.Equal(0, Call(Method(convert, "ToInt32", typeof(bool)), false));
        Assert.Equal(9, Call(Method(convert, "ToInt32", typeof(object)), "9"));
        var bytes = new byte[] { 1, 2, 3, 4, 5 };
        Assert.Equal("AQIDBAU=", Call(Method(convert, "ToBase64String", typeof(byte[])), bytes));
        // Offset 2 and length 3 encode only the bytes 3, 4 and 5.
        Assert.Equal("AwQF", Call(Method(convert, "ToBase64String", typeof(byte[]), typeof(int), typeof(int)), bytes, 2, 3));
        Assert.Equal(bytes, Call(Method(convert, "FromBase64String", typeof(string)), "AQIDBAU="));
        Assert.Throws<FormatException>(() => Call(Method(convert, "ToInt32", typeof(string)), "x"));
    }

    [Theory]
    [MemberData(nameof(Locations))]
    public void AnAdvancedEnumeratorIsWrittenBackWhereItWasRead(string location)
    {
        // Dictionary's enumerator is a struct, so each location gets its own copy, positioned
        // before the first pair.
        var enumerator = new Dictionary<string, string> { ["a"] = "1", ["b"] = "2" }.GetEnumerator();
        var script = new ILTypeInstance(1);
        var host = new EnumeratorHolder();
        var array = new StringEnumerator[1];
        object owner = location == "script field" ? script : location == "array element" ? array : host;
        (script[0], host.Enumerator, EnumeratorHolder.Static, array[0]) = (enumerator, enumerator, enumerator, enumerator);
        SetLocal(enumerator);

        var seen = new List<string>();
        // Each call consumes the reference slot, so it is pushed again before every call, and
        // MoveNext's bool comes back as 0 or 1. The loop ends only if MoveNext writes the advanced
        // copy back; a fresh copy read each time would keep returning 1.
        while (true)
        {
            PushLocation(Args, location, owner);
            if ((int)Invoke(Method(typeof(StringEnumerator), "MoveNext"), Args + 1, out _) == 0)
                break;
            PushLocation(Args, location, owner);
            var current = (KeyValuePair<string, string>)Invoke(Method(typeof(StringEnumerator), "get_Current"), Args + 1, out _);
            seen.Add(current.Key + "=" + current.Value);
        }

        Assert.Equal(new[] { "a=1", "b=2" }, seen);
    }

    [Theory]
    [MemberData(nameof(Locations))]
    public void TryGetValueWritesItsOutValueThroughTheReference(string location)
    {
        var adaptors = typeof(Dictionary<Type, IEnumerableAdaptor.EnumerableAdaptor>);
        // The dictionary is built and filled through redirections. Add is void, so it leaves
        // nothing on the stack and Call returns null.
        var dictionary = Call(Method(adaptors, ".ctor"));
        var adaptor = new IEnumerableAdaptor.EnumerableAdaptor(new ILTypeInstance(0));
        Assert.Null(Call(Method(adaptors, "Add", typeof(Type), typeof(IEnumerableAdaptor.EnumerableAdaptor)), dictionary, typeof(string), adaptor));
        var script = new ILTypeInstance(1);
        var host = new AdaptorHolder();
        var array = new IEnumerableAdaptor.EnumerableAdaptor[1];
        object owner = location == "script field" ? script : location == "array element" ? array : host;
        SetLocal(null);
        object Written() { return location == "local" ? m_Intp.ManagedStack[m_Local->Value] : location == "script field" ? script[0] : location == "host field" ? host.Adaptor : location == "static field" ? AdaptorHolder.Static : array[0]; }
        var tryGetValue = Method(adaptors, "TryGetValue", typeof(Type), typeof(IEnumerableAdaptor.EnumerableAdaptor).MakeByRefType());

        var esp = ILIntepreter.PushObject(ILIntepreter.PushObject(Args, m_Intp.ManagedStack, dictionary), m_Intp.ManagedStack, typeof(string));
        PushLocation(esp, location, owner);
        Assert.Equal(1, Invoke(tryGetValue, esp + 1, out _));
        // In a script local the script sees its own object, not the host's adaptor.
        Assert.Same(location == "local" ? adaptor.ILInstance : adaptor, Written());

        // Only the local is cleared here; the other locations still hold the adaptor from the hit.
        // The null read after the miss therefore shows that TryGetValue wrote its default back
        // through the reference.
        SetLocal(null);
        esp = ILIntepreter.PushObject(ILIntepreter.PushObject(Args, m_Intp.ManagedStack, dictionary), m_Intp.ManagedStack, typeof(int));
        PushLocation(esp, location, owner);
        Assert.Equal(0, Invoke(tryGetValue, esp + 1, out _));
        Assert.Null(Written());
    }

    [Fact]
    public void AdaptorsComeBackAsTheScriptInstanceTheyWrap()
    {
        var instance = new ILTypeInstance(0);
        var messages = typeof(KeyValuePair<int, Adapt_IMessage.Adaptor>);
        var pair = new KeyValuePair<int, Adapt_IMessage.Adaptor>(3, new Adapt_IMessage.Adaptor(instance));
        // An adaptor value comes back as the ILTypeInstance it wraps, and a null adaptor comes
        // back as null.
        Assert.Same(instance, Call(Method(messages, "get_Value"), pair));
        Assert.Equal(3, Call(Method(messages, "get_Key"), out var type, pair));
        Assert.Equal(ObjectTypes.Integer, type);
        Assert.Null(Call(Method(messages, "get_Value"), new KeyValuePair<int, Adapt_IMessage.Adaptor>(4, null)));

        var table = new Dictionary<int, int> { [1] = 2 };
        Assert.Same(table, Call(Method(typeof(KeyValuePair<int, Dictionary<int, int>>), "get_Value"), new KeyValuePair<int, Dictionary<int, int>>(1, table)));
        var go = new GameObject("key");
        Assert.Same(go, Call(Method(typeof(KeyValuePair<GameObject, int>), "get_Key"), new KeyValuePair<GameObject, int>(go, 7)));
        Assert.Equal(7, Call(Method(typeof(KeyValuePair<GameObject, int>), "get_Value"), new KeyValuePair<GameObject, int>(go, 7)));
        Assert.Same(instance, Call(Method(typeof(KeyValuePair<ILTypeInstance, GameObject>), "get_Key"), new KeyValuePair<ILTypeInstance, GameObject>(instance, go)));
        Assert.Same(go, Call(Method(typeof(KeyValuePair<ILTypeInstance, GameObject>), "get_Value"), new KeyValuePair<ILTypeInstance, GameObject>(instance, go)));

        var list = new List<Adapt_IMessage.Adaptor> { new Adapt_IMessage.Adaptor(instance) };
        // Through the non-generic IEnumerator, MoveNext yields 1 then 0, and Current yields the
        // wrapped script instance.
        var enumerator = (IEnumerator<Adapt_IMessage.Adaptor>)Call(Method(typeof(IEnumerable<Adapt_IMessage.Adaptor>), "GetEnumerator"), list);
        Assert.True(enumerator.MoveNext());
        var items = (IEnumerator)Call(Method(typeof(IEnumerable), "GetEnumerator"), (IEnumerable)list);
        Assert.Equal(1, Call(Method(typeof(IEnumerator), "MoveNext"), items));
        Assert.Same(instance, Call(Method(typeof(IEnumerator), "get_Current"), items));
        Assert.Equal(0, Call(Method(typeof(IEnumerator), "MoveNext"), items));
    }

    [Fact]
    public void ValueTypesFromCurrentStayBoxed()
    {
        // Current is typed object, so 5 arrives in an Object slot rather than an Integer slot.
        var numbers = new List<int> { 5 }.GetEnumerator() as IEnumerator;
        Call(Method(typeof(IEnumerator), "MoveNext"), numbers);
        Assert.Equal(5, Call(Method(typeof(IEnumerator), "get_Current"), out var type, numbers));
        Assert.Equal(ObjectTypes.Object, type);
    }

    [Fact]
    public void TheOtherHandlersCallTheirClrMember()
    {
        // Bool results come back as 1 or 0.
        var ints = typeof(EqualityComparer<int>);
        var intComparer = Call(Method(ints, "get_Default"));
        Assert.Same(EqualityComparer<int>.Default, intComparer);
        Assert.Equal(1, Call(Method(ints, "Equals", typeof(int), typeof(int)), intComparer, 4, 4));
        Assert.Equal(0, Call(Method(ints, "Equals", typeof(int), typeof(int)), intComparer, 4, 5));
        Assert.Equal(9.GetHashCode(), Call(Method(ints, "GetHashCode", typeof(int)), intComparer, 9));
        var strings = typeof(EqualityComparer<string>);
        var stringComparer = Call(Method(strings, "get_Default"));
        Assert.Equal(1, Call(Method(strings, "Equals", typeof(string), typeof(string)), stringComparer, "ab", "a" + "b"));
        Assert.Equal("ab".GetHashCode(), Call(Method(strings, "GetHashCode", typeof(string)), stringComparer, "ab"));

        var description = Method(typeof(DescriptionAttribute), "get_Description");
        Assert.Equal("said", Call(description, new DescriptionAttribute("said")));
        Assert.Null(Call(description, new DescriptionAttribute(null)));

        using (var output = new ConsoleCapture())
        {
            Call(Method(typeof(Console), "WriteLine", typeof(string)), "from a script");
            Assert.Equal("from a script" + Environment.NewLine, output.ToString());
        }
        var colour = Console.ForegroundColor;
        // The enum argument is pushed as its int value. The original colour is restored afterwards
        // because the console is shared by the process.
        Call(Method(typeof(Console), "set_ForegroundColor", typeof(ConsoleColor)), (int)ConsoleColor.Cyan);
        Assert.Equal(ConsoleColor.Cyan, Console.ForegroundColor);
        Console.ForegroundColor = colour;
    }
}
