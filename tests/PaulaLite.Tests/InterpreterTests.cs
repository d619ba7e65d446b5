using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using Xunit;

public class InterpreterTests
{
    // The C# of the Compute body, which a call site names.
    public static int Compute(int a, int b, int x) => (sbyte)~((x >> 8) | 8) + x - 8;

    /// <summary>
    /// Each run reads the bodies from a fresh stream over the same bytes, so no read position
    /// carries over between calls.
    /// </summary>
    private static object Run(string name, params object[] arguments) =>
        new MethodInterpreter().LoadAndInvoke(new MemoryStream(Bodies.Bytes), name, arguments, Type.EmptyTypes, Type.EmptyTypes, null);

    [Fact]
    public void ABodyComputesFromItsThirdArgument()
    {
        // With x = 1000: 1000 >> 8 = 3, 3 | 8 = 11, ~11 = -12, which stays -12 as sbyte; -12 +
        // 1000 - 8 = 980.
        Assert.Equal(Compute(0, 0, 1000), Run("Compute", 0, 0, 1000));
        // Here the sbyte cast truncates: -77777 >> 8 = -304, | 8 = -296, ~ = 295, which conv.i1
        // makes 39; 39 - 77777 - 8 = -77746.
        Assert.Equal(Compute(0, 0, -77777), Run("Compute", 0, 0, -77777));
    }

    [Fact]
    public void ABranchPicksOneOfTwoResults()
    {
        // Only an argument above 8 takes the branch.
        Assert.Equal(8, Run("Pick", 0, 0, 9));
        Assert.Equal(0, Run("Pick", 0, 0, 3));
    }

    [Fact]
    public void CallsReachAFrameworkMethodAnotherBodyAndTheExactMethodOfANonVirtualCall()
    {
        Assert.Equal(42, Run("Abs", 0, 0, -42));
        Assert.Equal(Compute(0, 0, 1000), Run("CallsCompute", 0, 0, 1000));
        // A non-virtual call runs object.ToString itself, which gives the type name; callvirt
        // reaches the string override.
        Assert.Equal("System.String", Run("BaseToString", 0, 0, "text"));
        Assert.Equal("text", Run("VirtualToString", 0, 0, "text"));
    }

    [Fact]
    public void ACatchClauseTakesAnExceptionOfACalledMethodAndLeaveGoesOn()
    {
        Assert.Equal(12, Run("Parse", 0, 0, "12"));
        // The parse throws FormatException, the handler stores 8, and both leaves meet at the same
        // ldloc.3.
        Assert.Equal(8, Run("Parse", 0, 0, "twelve"));
    }

    [Fact]
    public void AnOpcodeWithNoHandlerIsNotSupported()
    {
        NotSupportedException exception = Assert.Throws<NotSupportedException>(() => Run("Unsupported"));
        Assert.Equal(StringResolver.Lookup(233186628), exception.Message);
    }

    [Fact]
    public void ANegativeEnumConvertsToInt64AndToByte()
    {
        Assert.Equal(-1L, Run("EnumToInt64", 0, 0, (DayOfWeek)(-1)));
        // conv.u1 keeps the low byte of -1, 0xFF, which is 255.
        Assert.Equal(255, Run("EnumToByte", 0, 0, (DayOfWeek)(-1)));
    }

    [Fact]
    public void StoreThroughALocalsAddressWritesTheLocal()
    {
        Assert.Equal(31, Run("StoreThroughAddress", 0, 0, 31));
    }

    [Fact]
    public void IsInstanceAndSizeOfResolveTheirTypes()
    {
        ObjectValue value = new ObjectValue();
        Assert.Same(value, Run("IsObjectValue", 0, 0, value));
        Assert.Null(Run("IsObjectValue", 0, 0, "text"));
        Assert.Equal(8, Run("SizeOfInt64"));
    }

    private static class Bodies
    {
        /// <summary>
        /// These first four bytes are patched at the end with the directory's position.
        /// </summary>
        private static readonly BodyWriter stream = new BodyWriter().Int32(0);
        private static readonly Dictionary<string, int> directory = new Dictionary<string, int>();
        /// <summary>
        /// Four int locals; bodies keep their result in local 3.
        /// </summary>
        private static readonly Type[] Ints = { typeof(int), typeof(int), typeof(int), typeof(int) };
        public static readonly byte[] Bytes;

        static Bodies()
        {
            int compute = Method("Compute", typeof(InterpreterTests), typeof(int), true, typeof(int), typeof(int), typeof(int));
            int computeBody = Body("Compute", compute, Ints, Code(OpCodes.Ldarg_2, OpCodes.Ldc_I4_8, OpCodes.Shr, OpCodes.Ldc_I4_8, OpCodes.Or, OpCodes.Not,
                OpCodes.Conv_I1, OpCodes.Ldarg_2, OpCodes.Add, OpCodes.Ldc_I4_8, OpCodes.Sub).Op(OpCodes.Stloc_S).Byte(3).Op(OpCodes.Ldloc_3).Op(OpCodes.Ret));

            // Branch and leave operands are offsets from the body's start: 9 is the second
            // ldc.i4.8, after ldarg.2, ldc.i4.8, bgt with its four operand bytes, ldc.i4.0 and
            // ret.
            Body("Pick", compute, Ints, Code(OpCodes.Ldarg_2, OpCodes.Ldc_I4_8).Op(OpCodes.Bgt).UInt32(9).Op(OpCodes.Ldc_I4_0).Op(OpCodes.Ret).Op(OpCodes.Ldc_I4_8).Op(OpCodes.Ret));

            int abs = Method("Abs", typeof(Math), typeof(int), true, typeof(int));
            Body("Abs", compute, Ints, Code(OpCodes.Ldarg_2).Op(OpCodes.Call).Int32(abs).Op(OpCodes.Ret));
            int callSite = stream.Position;
            // Kind 4 record: a call site pairing a method record with a body record.
            stream.Byte(4).Int32(compute).Int32(computeBody);
            Body("CallsCompute", compute, Ints, Code(OpCodes.Ldc_I4_0, OpCodes.Ldc_I4_0, OpCodes.Ldarg_2).Op(OpCodes.Call).Int32(callSite).Op(OpCodes.Ret));
            int describe = Method("Describe", typeof(InterpreterTests), typeof(string), true, typeof(int), typeof(int), typeof(object));
            int toString = Method("ToString", typeof(object), typeof(string), false);
            Body("BaseToString", describe, Ints, Code(OpCodes.Ldarg_2).Op(OpCodes.Call).Int32(toString).Op(OpCodes.Ret));
            Body("VirtualToString", describe, Ints, Code(OpCodes.Ldarg_2).Op(OpCodes.Callvirt).Int32(toString).Op(OpCodes.Ret));

            int parse = Method("Parse", typeof(int), typeof(int), true, typeof(string));
            int parseSignature = Method("Parse", typeof(InterpreterTests), typeof(int), true, typeof(int), typeof(int), typeof(string));
            // The try covers bytes 0 to 12 (ldarg.2, call, stloc.s, leave); the handler starts at
            // 13 with the exception on the stack, which stloc.2 drops; both leaves go to 22, the
            // ldloc.3.
            BodyWriter parsing = Code(OpCodes.Ldarg_2).Op(OpCodes.Call).Int32(parse).Op(OpCodes.Stloc_S).Byte(3).Op(OpCodes.Leave).UInt32(22)
                .Op(OpCodes.Stloc_2).Op(OpCodes.Ldc_I4_8).Op(OpCodes.Stloc_S).Byte(3).Op(OpCodes.Leave).UInt32(22).Op(OpCodes.Ldloc_3).Op(OpCodes.Ret);
            // Locals 0 to 2 are object so local 2 can hold the caught exception; local 3 holds the
            // int result.
            Body("Parse", parseSignature, new[] { typeof(object), typeof(object), typeof(object), typeof(int) }, parsing, Type(typeof(FormatException)), 0, 13, 13, 22);

            int none = Method("None", typeof(InterpreterTests), typeof(int), true);
            // ldc.i4.1 appears in no other body; ret is handled elsewhere, so ldc.i4.1 is the
            // opcode left without a handler.
            Body("Unsupported", none, Ints, Code(OpCodes.Ldc_I4_1, OpCodes.Ret));
            Body("EnumToInt64", Method("ToInt64", typeof(InterpreterTests), typeof(long), true, typeof(int), typeof(int), typeof(DayOfWeek)), Ints,
                Code(OpCodes.Ldarg_2, OpCodes.Conv_Ovf_I8, OpCodes.Ret));
            Body("EnumToByte", Method("ToByte", typeof(InterpreterTests), typeof(int), true, typeof(int), typeof(int), typeof(DayOfWeek)), Ints,
                Code(OpCodes.Ldarg_2, OpCodes.Conv_U1, OpCodes.Ret));
            Body("StoreThroughAddress", compute, Ints, Code(OpCodes.Ldloca_S).Byte(3).Op(OpCodes.Ldarg_2).Op(OpCodes.Stind_I4).Op(OpCodes.Ldloc_3).Op(OpCodes.Ret));
            int objectValue = stream.Position;
            // Kind 0 names a type by metadata token; kind 1, written by Type, names it by full
            // name and assembly name.
            stream.Byte(0).Int32(typeof(ObjectValue).MetadataToken);
            Body("IsObjectValue", Method("Is", typeof(InterpreterTests), typeof(object), true, typeof(int), typeof(int), typeof(object)), Ints,
                Code(OpCodes.Ldarg_2).Op(OpCodes.Isinst).Int32(objectValue).Op(OpCodes.Ret));
            Body("SizeOfInt64", none, Ints, Code().Op(OpCodes.Sizeof).Int32(Type(typeof(long))).Op(OpCodes.Ret));

            int at = stream.Position;
            // Directory: a count, then each body's name and position.
            stream.Int32(directory.Count);
            foreach (KeyValuePair<string, int> entry in directory)
                stream.String(entry.Key).Int32(entry.Value);
            Bytes = stream.At(0, writer => writer.Int32(at)).ToArray();
        }

        private static BodyWriter Code(params OpCode[] codes) => codes.Aggregate(new BodyWriter(), (code, op) => code.Op(op));

        private static int Type(Type type)
        {
            int at = stream.Position;
            stream.Byte(1).String(type.FullName + ", " + type.Assembly.GetName().Name);
            return at;
        }

        private static int Method(string name, Type declaringType, Type returnType, bool isStatic, params Type[] parameters)
        {
            int[] types = new[] { declaringType, returnType }.Concat(parameters).Select(Type).ToArray();
            int at = stream.Position;
            // Kind 2: name, declaring type, return type, parameter count, parameter types, then 1
            // if static.
            stream.Byte(2).String(name).Int32(types[0]).Int32(types[1]).Int32(parameters.Length);
            foreach (int parameter in types.Skip(2))
                stream.Int32(parameter);
            stream.Byte(isStatic ? 1 : 0);
            return at;
        }

        // A clause: catch type position, try start, try end, handler start, handler end.
        private static int Body(string name, int signature, Type[] locals, BodyWriter code, params int[] clause)
        {
            int[] localTypes = locals.Select(Type).ToArray();
            int at = stream.Position;
            stream.Int32(signature).Int32(localTypes.Length);
            foreach (int local in localTypes)
                stream.Int32(local);
            // At most one clause is written; an empty clause list writes a count of 0.
            stream.Int32(clause.Length == 0 ? 0 : 1);
            if (clause.Length > 0)
                stream.Byte(0).Int32(clause[0]).UInt32((uint)clause[1]).UInt32((uint)clause[2]).UInt32((uint)clause[3]).UInt32((uint)clause[4]);
            byte[] bytes = code.ToArray();
            stream.Int32(bytes.Length).Bytes(bytes);
            directory[name] = at;
            return at;
        }
    }
}
