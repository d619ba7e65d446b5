using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
internal sealed partial class MethodInterpreter {
    private static readonly Dictionary<int, object> memberCache = new Dictionary<int, object>();
    private static readonly Type voidType = typeof(void);
    // The opcodes that have a handler; any other goes to ExecuteUnsupported.
    private static readonly Dictionary<OpCode, Action<MethodInterpreter, ValueDescriptor>> handlers = new Dictionary<OpCode, Action<MethodInterpreter, ValueDescriptor>> {
        { OpCodes.Nop, (m, o) => m.ExecuteNop(o) },
        { OpCodes.Break, (m, o) => m.ExecuteBreak(o) },
        { OpCodes.Ldarg_2, (m, o) => m.ExecuteLoadArgument2(o) },
        { OpCodes.Ldloc_3, (m, o) => m.ExecuteLoadLocal3(o) },
        { OpCodes.Stloc_2, (m, o) => m.ExecuteStoreLocal2(o) },
        { OpCodes.Stloc_S, (m, o) => m.ExecuteStoreLocalShort(o) },
        { OpCodes.Stloc, (m, o) => m.ExecuteStoreLocalIndexed(o) },
        { OpCodes.Ldloca_S, (m, o) => m.ExecuteLoadLocalAddressShort(o) },
        { OpCodes.Ldloca, (m, o) => m.ExecuteLoadLocalAddress(o) },
        { OpCodes.Ldc_I4_0, (m, o) => m.ExecuteLoadConstant0(o) },
        { OpCodes.Ldc_I4_8, (m, o) => m.ExecuteLoadConstant8(o) },
        { OpCodes.Call, (m, o) => m.ExecuteCall(o) },
        { OpCodes.Callvirt, (m, o) => m.ExecuteCallVirtual(o) },
        { OpCodes.Ret, (m, o) => m.ExecuteReturn(o) },
        { OpCodes.Brtrue, (m, o) => m.ExecuteBranchIfTrue(o) },
        { OpCodes.Bgt, (m, o) => m.ExecuteBranchIfGreater(o) },
        { OpCodes.Blt_Un, (m, o) => m.ExecuteBranchIfLessUnsigned(o) },
        { OpCodes.Leave, (m, o) => m.ExecuteLeave(o) },
        { OpCodes.Stind_I4, (m, o) => m.ExecuteStoreIndirect(o) },
        { OpCodes.Add, (m, o) => m.ExecuteAdd(o) },
        { OpCodes.Sub, (m, o) => m.ExecuteSubtract(o) },
        { OpCodes.Div_Un, (m, o) => m.ExecuteDivideUnsigned(o) },
        { OpCodes.Or, (m, o) => m.ExecuteOr(o) },
        { OpCodes.Shr, (m, o) => m.ExecuteShiftRight(o) },
        { OpCodes.Not, (m, o) => m.ExecuteNot(o) },
        { OpCodes.Clt, (m, o) => m.ExecuteCompareLess(o) },
        { OpCodes.Clt_Un, (m, o) => m.ExecuteCompareLessUnsigned(o) },
        { OpCodes.Conv_I1, (m, o) => m.ExecuteConvertSByte(o) },
        { OpCodes.Conv_Ovf_I1, (m, o) => m.ExecuteConvertSByteOverflow(o) },
        { OpCodes.Conv_U1, (m, o) => m.ExecuteConvertByte(o) },
        { OpCodes.Conv_Ovf_I2_Un, (m, o) => m.ExecuteConvertInt16OverflowUnsigned(o) },
        { OpCodes.Conv_I4, (m, o) => m.ExecuteConvertInt32(o) },
        { OpCodes.Conv_Ovf_I4, (m, o) => m.ExecuteConvertInt32Overflow(o) },
        { OpCodes.Conv_Ovf_I8, (m, o) => m.ExecuteConvertInt64Overflow(o) },
        { OpCodes.Conv_I, (m, o) => m.ExecuteConvertIntPtr(o) },
        { OpCodes.Conv_Ovf_U, (m, o) => m.ExecuteConvertUIntPtrOverflow(o) },
        { OpCodes.Conv_R8, (m, o) => m.ExecuteConvertDouble(o) },
        { OpCodes.Conv_R_Un, (m, o) => m.ExecuteConvertUnsignedToDouble(o) },
        { OpCodes.Ldelem_U1, (m, o) => m.ExecuteLoadElementByte(o) },
        { OpCodes.Stelem_R4, (m, o) => m.ExecuteStoreElementFloat(o) },
        { OpCodes.Ldsfld, (m, o) => m.ExecuteLoadStaticField(o) },
        { OpCodes.Isinst, (m, o) => m.ExecuteIsInstance(o) },
        { OpCodes.Sizeof, (m, o) => m.ExecuteSizeOf(o) },
        { OpCodes.Ldvirtftn, (m, o) => m.ExecuteLoadVirtualFunction(o) },
    };
    private static readonly Dictionary<short, OpCode> registered = handlers.Keys.ToDictionary(code => code.Value);
    private readonly Stack<ValueDescriptor> stack = new Stack<ValueDescriptor>();
    private readonly Module module = typeof(MethodInterpreter).Module;
    private Stream ilStream;
    private BinaryDataReader codeReader;
    private MemberRecord methodBody;
    private int[] localTypes;
    private RangeInfo[] clauses;
    private ValueDescriptor[] localValues;
    private ValueDescriptor[] argumentValues;
    private Type returnType;
    private uint? pendingTarget;
    private uint currentOffset;
    private bool hasReturned;
    private Type[] methodTypeArgs;
    private Type[] classTypeArguments;

    // The stream, every integer read through BinaryDataReader in its byte order; a position is an offset from the start:
    //   Int32 position of the directory: Int32 count, then for each body its String name and Int32 position.
    //   A body: Int32 position of its signature (a method record: its declaring type, return type and parameters; an
    //     instance body's first argument is its declaring type), Int32 local count and each local's Int32 type position,
    //     Int32 clause count and each clause (ReadRange: Byte kind, 0 = catch; Int32 catch type position; UInt32 try
    //     start, try end, handler start, handler end), Int32 code length and the code.
    //   The code: each instruction is its CIL opcode (0xFE, then the second byte, for a two-byte one) and its operand: a
    //     Byte local index (ShortInlineVar), a UInt16 one (InlineVar), a UInt32 code offset (InlineBrTarget), else an
    //     Int32 position of a member.
    //   A member (ReadMemberToken): Byte kind, then 0: Int32 metadata token in this assembly's module; 1: String type
    //     name; 2: method record: String name, Int32 declaring type, return type and parameter count positions, the
    //     parameters' type positions (a generic method's type arguments where flag 2 is set), Byte flags (1 = static);
    //     3: field: Int32 declaring type position, String name, Boolean static; 4: call site: Int32 method record
    //     position, Int32 flags (bit 30 = virtual, the rest = the called body's position).
    private void LoadFromStream(Stream stream, string name) {
        BinaryDataReader reader = new BinaryDataReader(new ByteStreamBase(stream));
        stream.Position = 0;
        stream.Position = reader.ReadInt32();
        for (int count = reader.ReadInt32(); count > 0; count--) {
            string entry = reader.ReadString();
            int position = reader.ReadInt32();
            if (entry == name) {
                this.LoadBody(position);
                return;
            }
        }
        throw new KeyNotFoundException(name);
    }
    private void LoadBody(int position) {
        BinaryDataReader reader = this.ReaderAt(position);
        int signature = reader.ReadInt32();
        this.localTypes = new int[reader.ReadInt32()];
        for (int index = 0; index < this.localTypes.Length; index++) {
            this.localTypes[index] = reader.ReadInt32();
        }
        this.clauses = new RangeInfo[reader.ReadInt32()];
        for (int index = 0; index < this.clauses.Length; index++) {
            this.clauses[index] = MethodInterpreter.ReadRange(reader);
        }
        this.codeReader = new BinaryDataReader(new ByteBufferStream(reader.ReadBytes(reader.ReadInt32())));
        this.methodBody = (MemberRecord)this.ReadMemberToken(signature).GetRecord();
    }
    private BinaryDataReader ReaderAt(long position) {
        this.ilStream.Position = position;
        return new BinaryDataReader(new ByteStreamBase(this.ilStream));
    }
    private object InvokeMethod(object[] arguments, Type[] classTypeArgs, Type[] methodTypeArgs, object[] state) {
        this.classTypeArguments = classTypeArgs;
        this.methodTypeArgs = methodTypeArgs;
        List<Type> argumentTypes = new List<Type>();
        if (!this.methodBody.IsStatic()) {
            argumentTypes.Add(this.ResolveType(this.methodBody.DeclaringType().GetToken(), true));
        }
        argumentTypes.AddRange(this.methodBody.Parameters().Select(parameter => this.ResolveType(parameter.GetToken(), true)));
        this.argumentValues = new ValueDescriptor[argumentTypes.Count];
        for (int index = 0; index < argumentTypes.Count; index++) {
            this.argumentValues[index] = ValueFactory.Create(null, argumentTypes[index]).ConvertFrom(ValueFactory.Create(arguments[index], null));
        }
        this.localValues = this.localTypes.Select(token => ValueFactory.Create(null, this.ResolveType(token, true))).ToArray();
        this.returnType = this.ResolveType(this.methodBody.ReturnType().GetToken(), true);
        this.ExecuteWithHandlers();
        if (this.returnType == voidType) {
            return null;
        }
        return ValueFactory.Create(null, this.returnType).ConvertFrom(this.PopOperand()).ToObject();
    }
    private void InvokeMethodBody(int position, Type[] methodTypeArgs, Type[] classTypeArgs, bool isVirtual) {
        MethodInterpreter callee = new MethodInterpreter();
        callee.ilStream = this.ilStream;
        callee.LoadBody(position);
        object[] arguments = new object[callee.methodBody.Parameters().Length + (callee.methodBody.IsStatic() ? 0 : 1)];
        for (int index = arguments.Length - 1; index >= 0; index--) {
            arguments[index] = this.PopOperand().ToObject();
        }
        if (isVirtual && (arguments[0] == null)) {
            throw new NullReferenceException();
        }
        object result = callee.InvokeMethod(arguments, classTypeArgs, methodTypeArgs, null);
        if (callee.returnType != voidType) {
            this.PushValue(ValueFactory.Create(result, callee.returnType));
        }
    }
    // Runs instructions until the code ends, the body returns or a jump is pending.
    private void RunToNextJump() {
        ByteStreamBase source = this.codeReader.GetSource();
        while (!this.hasReturned && !this.pendingTarget.HasValue && (source.GetOffset() < source.GetLimit())) {
            this.currentOffset = (uint)source.GetOffset();
            int value = this.codeReader.ReadByte();
            if (value == OpCodes.Prefix1.Value) {
                value = (value << 8) | this.codeReader.ReadByte();
            }
            OpCode opCode;
            if (registered.TryGetValue(unchecked((short)value), out opCode)) {
                handlers[opCode](this, this.ReadOperand(opCode.OperandType));
            }
            else {
                this.ExecuteUnsupported(null);
            }
        }
    }
    private ValueDescriptor ReadOperand(OperandType operandType) {
        switch (operandType) {
            case OperandType.InlineNone:
                return null;
            case OperandType.ShortInlineVar:
                return ValueFactory.Create(this.codeReader.ReadByte(), typeof(byte));
            case OperandType.InlineVar:
                return ValueFactory.Create(this.codeReader.ReadUInt16(), typeof(ushort));
            case OperandType.InlineBrTarget:
                return ValueFactory.Create(this.codeReader.ReadUInt32(), typeof(uint));
            default:
                return ValueFactory.Create(this.codeReader.ReadInt32(), typeof(int));
        }
    }
    private ValueDescriptor PopOperand() {
        return this.stack.Pop();
    }
    // The evaluation stack holds CIL's stack kinds: a narrower value widens and keeps its declared type.
    private void PushValue(ValueDescriptor value) {
        switch (value.GetTypeCode()) {
            case 0:
                value = new DoubleValue().Copy(value);
                break;
            case 13:
                value = new LongValue().Copy(value);
                break;
            case 3:
            case 5:
            case 7:
            case 18:
            case 20:
            case 22:
                value = new IntegerValue().Copy(value);
                break;
        }
        this.stack.Push(value);
    }
    private void StoreLocal(int index) {
        this.localValues[index].ConvertFrom(this.PopOperand());
    }
    private void SetPendingTarget(uint target) {
        this.pendingTarget = target;
    }
    // An exception goes to the first catch clause around the faulting instruction that takes its type; leave
    // (exception null) empties the stack and goes on at target.
    private void DispatchHandlers(Exception exception, uint target) {
        this.stack.Clear();
        if (exception == null) {
            this.SetPendingTarget(target);
            return;
        }
        foreach (RangeInfo clause in this.clauses) {
            if ((clause.Kind() == 0) && (clause.TryStart() <= this.currentOffset) && (this.currentOffset < clause.TryEnd())
                        && this.ResolveType(clause.CatchType(), true).IsInstanceOfType(exception)) {
                this.PushValue(ValueFactory.Create(exception, exception.GetType()));
                this.SetPendingTarget(clause.HandlerStart());
                return;
            }
        }
        ExceptionDispatchInfo.Capture(exception).Throw();
    }
    private void HandleException(Exception exception) {
        ExceptionDispatchInfo.Capture(exception).Throw();
    }
    private void ExecuteAdd(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        this.PushValue(this.AddValues(left, right, false, false));
    }
    private void ExecuteSubtract(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        this.PushValue(this.SubtractValues(left, right, false, false));
    }
    private void ExecuteCompareLess(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        IntegerValue result = new IntegerValue();
        result.SetValue((MethodInterpreter.IsLessThan(left, right) ? 1 : 0));
        this.PushValue(result);
    }
    private void ExecuteConvertByte(ValueDescriptor operand) {
        this.ConvertToByte(false);
    }
    private void ExecuteCall(ValueDescriptor operand) {
        this.CallMethod(((IntegerValue)operand).GetValue(), false);
    }
    private void ExecuteCallVirtual(ValueDescriptor operand) {
        this.CallMethod(((IntegerValue)operand).GetValue(), true);
    }
    // A call site runs another body of the stream; any other method is called through reflection.
    private void CallMethod(int token, bool isVirtualCall) {
        CallSiteInfo callSite = this.ReadMemberToken(token).GetRecord() as CallSiteInfo;
        if (callSite != null) {
            this.ExecuteCallSite(callSite);
        }
        else {
            this.InvokeCall(this.ResolveMethodToken(token), isVirtualCall);
        }
    }
    private void ExecuteReturn(ValueDescriptor operand) {
        this.hasReturned = true;
    }
    private static bool IsGreaterThan(ValueDescriptor left, ValueDescriptor right) {
        return MethodInterpreter.IsLessThan(right, left);
    }
    private static bool IsWide(ValueDescriptor value) {
        return (value.GetTypeCode() == 23) || ((value.GetTypeCode() == 16) && (Marshal.SizeOf(Enum.GetUnderlyingType(value.ToObject().GetType())) == 8));
    }
    private ValueDescriptor AddInt64(ValueDescriptor left, ValueDescriptor right, bool checkOverflow, bool unsigned) {
        long first = ValueDescriptor.ToInt64(left);
        long second = ValueDescriptor.ToInt64(right);
        LongValue result = new LongValue();
        if (!checkOverflow) {
            result.Value(unchecked(first + second));
        }
        else if (unsigned) {
            result.Value(unchecked((long)checked(unchecked((ulong)first) + unchecked((ulong)second))));
        }
        else {
            result.Value(checked(first + second));
        }
        return result;
    }
    private ValueDescriptor SubtractInt64(ValueDescriptor left, ValueDescriptor right, bool checkOverflow, bool unsigned) {
        long first = ValueDescriptor.ToInt64(left);
        long second = ValueDescriptor.ToInt64(right);
        LongValue result = new LongValue();
        if (!checkOverflow) {
            result.Value(unchecked(first - second));
        }
        else if (unsigned) {
            result.Value(unchecked((long)checked(unchecked((ulong)first) - unchecked((ulong)second))));
        }
        else {
            result.Value(checked(first - second));
        }
        return result;
    }
    private ValueDescriptor ShiftValues(ValueDescriptor left, ValueDescriptor right, bool unsigned) {
        int shift = (int)ValueDescriptor.ToInt64(right);
        long value = ValueDescriptor.ToInt64(left);
        if (MethodInterpreter.IsWide(left)) {
            LongValue wide = new LongValue();
            wide.Value(unsigned ? (long)((ulong)value >> shift) : (value >> shift));
            return wide;
        }
        IntegerValue result = new IntegerValue();
        result.SetValue(unsigned ? (int)((uint)value >> shift) : ((int)value >> shift));
        return result;
    }
    private ValueDescriptor BitwiseOrValues(ValueDescriptor left, ValueDescriptor right) {
        long value = ValueDescriptor.ToInt64(left) | ValueDescriptor.ToInt64(right);
        if (MethodInterpreter.IsWide(left) || MethodInterpreter.IsWide(right)) {
            LongValue wide = new LongValue();
            wide.Value(value);
            return wide;
        }
        IntegerValue result = new IntegerValue();
        result.SetValue((int)value);
        return result;
    }
    private ValueDescriptor DivideValues(ValueDescriptor left, ValueDescriptor right, bool unsigned) {
        if (left.GetTypeCode() == 1) {
            DoubleValue quotient = new DoubleValue();
            quotient.SetValue(ValueDescriptor.ToDouble(left) / ValueDescriptor.ToDouble(right));
            return quotient;
        }
        long first = ValueDescriptor.ToInt64(left);
        long second = ValueDescriptor.ToInt64(right);
        if (MethodInterpreter.IsWide(left) || MethodInterpreter.IsWide(right)) {
            LongValue wide = new LongValue();
            wide.Value(unsigned ? (long)((ulong)first / (ulong)second) : (first / second));
            return wide;
        }
        IntegerValue result = new IntegerValue();
        result.SetValue(unsigned ? (int)((uint)first / (uint)second) : ((int)first / (int)second));
        return result;
    }
    // Converts the value on the stack to type; with checkOverflow, an integral result that doesn't hold the value throws.
    private void ConvertToType(Type type, bool checkOverflow = true) {
        ValueDescriptor value = this.PopOperand();
        ValueDescriptor converted = ValueFactory.Create(null, type).ConvertFrom(value);
        if (checkOverflow && (type != typeof(double)) && (ValueDescriptor.ToDouble(converted) != Math.Truncate(ValueDescriptor.ToDouble(value)))) {
            throw new OverflowException();
        }
        this.PushValue(converted);
    }
    private void ConvertToInt32(bool checkOverflow) {
        this.ConvertToType(typeof(int), checkOverflow);
    }
    private void ConvertToIntPtr(bool checkOverflow) {
        this.ConvertToType(typeof(IntPtr), checkOverflow);
    }
    private void ConvertToUIntPtr(bool checkOverflow) {
        this.ConvertToType(typeof(UIntPtr), checkOverflow);
    }
    private void ConvertToSByte(bool checkOverflow) {
        this.ConvertToType(typeof(sbyte), checkOverflow);
    }
    private void LoadArrayElement(Type type) {
        int index = (int)ValueDescriptor.ToInt64(this.PopOperand());
        Array array = (Array)this.PopOperand().ToObject();
        this.PushValue(ValueFactory.Create(array.GetValue(index), type));
    }
    private void StoreArrayElement(Type type) {
        ValueDescriptor value = this.PopOperand();
        int index = (int)ValueDescriptor.ToInt64(this.PopOperand());
        Array array = (Array)this.PopOperand().ToObject();
        array.SetValue(ValueFactory.Create(null, type).ConvertFrom(value).ToObject(), index);
    }
    // The references this interpreter makes are to its locals (ldloca).
    private void StoreMemberValue(OpaqueValue target, ValueDescriptor value) {
        this.localValues[((ByteArrayValue)target).GetIndex()].ConvertFrom(value);
    }
    private ValueDescriptor ConvertOperandToValue(OpaqueValue reference) {
        return this.localValues[((ByteArrayValue)reference).GetIndex()];
    }
    private bool IsInstanceCompatible(ValueDescriptor value, Type type) {
        object instance = value.ToObject();
        return (instance != null) && type.IsInstanceOfType(instance);
    }
    private MemberToken ReadMemberToken(int token) {
        BinaryDataReader reader = this.ReaderAt(token);
        int kind = reader.ReadByte();
        switch (kind) {
            case 0:
                return new MemberToken(kind, reader.ReadInt32(), null);
            case 1:
                return new MemberToken(kind, token, reader.ReadString());
            case 2:
                return new MemberToken(kind, token, new MemberRecord(reader));
            case 3:
                return new MemberToken(kind, token, new LabeledNode(reader));
            default:
                return new MemberToken(kind, token, new CallSiteInfo(reader.ReadInt32(), reader.ReadInt32()));
        }
    }
    // inContext: a module token is resolved with the running body's generic arguments.
    private Type ResolveType(int token, bool inContext) {
        MemberToken memberToken = this.ReadMemberToken(token);
        if (memberToken.GetKind() != 0) {
            return Type.GetType((string)memberToken.GetRecord(), true);
        }
        if (inContext) {
            return this.module.ResolveType(memberToken.GetToken(), this.classTypeArguments, this.methodTypeArgs);
        }
        return this.module.ResolveType(memberToken.GetToken());
    }
    private FieldInfo ResolveField(int token) {
        lock (memberCache) {
            object cached;
            if (memberCache.TryGetValue(token, out cached)) {
                return (FieldInfo)cached;
            }
            bool cacheable = true;
            FieldInfo field = this.ResolveFieldToken(token, this.ReadMemberToken(token), ref cacheable);
            if (cacheable) {
                memberCache.Add(token, field);
            }
            return field;
        }
    }
    // A generic method, its type arguments in the record's parameters.
    private MethodBase ResolveMethod(MemberRecord record) {
        Type declaringType = this.ResolveType(record.DeclaringType().GetToken(), false);
        Type[] typeArguments = record.Parameters().Select(parameter => this.ResolveType(parameter.GetToken(), true)).ToArray();
        foreach (MethodInfo candidate in declaringType.GetMethods(this.BuildBindingFlags(record.IsStatic()))) {
            if ((candidate.Name == record.Name()) && candidate.IsGenericMethodDefinition && (candidate.GetGenericArguments().Length == typeArguments.Length)) {
                return candidate.MakeGenericMethod(typeArguments);
            }
        }
        throw new Exception(string.Format(StringResolver.Lookup(233187172), declaringType.Name, record.Name()));
    }
    private BindingFlags BuildBindingFlags(bool isStatic) {
        return BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
    }
    // Transparent code may call only transparent or safe-critical code.
    private void CheckSecurityTransparency(MethodBase method) {
        if (!typeof(MethodInterpreter).Assembly.IsFullyTrusted && method.IsSecurityCritical && !method.IsSecuritySafeCritical) {
            throw new MethodAccessException(method.Name);
        }
    }
    // A synchronized static method is called under its type's lock.
    private void EnterSynchronizedScope(ref ExecutionScope scope, MethodBase method, bool isVirtualCall) {
        if (method.IsStatic && ((method.MethodImplementationFlags & MethodImplAttributes.Synchronized) != 0)) {
            scope.LockTarget = method.DeclaringType;
            Monitor.Enter(scope.LockTarget, ref scope.LockTaken);
        }
    }
    private void ReleaseLock(ref ExecutionScope scope) {
        if (scope.LockTaken) {
            Monitor.Exit(scope.LockTarget);
        }
    }
    // A non-virtual call of a method that a class may override: reflection alone would call the override.
    private static bool IsOverriddenVirtual(MethodBase method) {
        return method.IsVirtual && !method.IsFinal && !method.DeclaringType.IsValueType;
    }
    // No call that these bodies make needs an answer of the interpreter's own.
    private bool TryInvokeIntrinsic(MethodBase method, object target, ref object result, object[] arguments) {
        return false;
    }
    private bool TryInterceptCall(MethodBase method, object target, ValueDescriptor[] rawArguments, object[] arguments, bool isVirtualCall, ref object result) {
        return false;
    }
    private object InvokeWithFallback(MethodBase method, object target, object[] arguments, bool isVirtualCall) {
        return method.Invoke(target, arguments);
    }
    private static void EmitCastIfNeeded(ILGenerator generator, Type type) {
        if (type != typeof(object)) {
            generator.Emit(OpCodes.Castclass, type);
        }
    }
    private struct ExecutionScope {
        public object LockTarget;
        public bool LockTaken;
    }
    private static class EmitSupport {
        public static readonly bool IsEmitSupported = Probe();

        private static bool Probe() {
            try {
                new DynamicMethod(string.Empty, null, Type.EmptyTypes, typeof(MethodInterpreter).Module).GetILGenerator().Emit(OpCodes.Ret);
                return true;
            }
            catch (Exception) {
                return false;
            }
        }
    }
    private static class DynamicInvokerFactory {
        // (object target, the method's parameters) -> the method's result, calling exactly that method.
        public static MethodBase CreateDynamicInvoker(MethodInterpreter interpreter, MemberRecord body, MethodBase method, bool isVirtualCall) {
            MethodInfo target = (MethodInfo)method;
            List<Type> parameterTypes = new List<Type> { typeof(object) };
            parameterTypes.AddRange(target.GetParameters().Select(parameter => parameter.ParameterType));
            DynamicMethod invoker = new DynamicMethod(body.Name(), target.ReturnType, parameterTypes.ToArray(), interpreter.module, true);
            ILGenerator generator = invoker.GetILGenerator();
            generator.Emit(OpCodes.Ldarg_0);
            MethodInterpreter.EmitUnboxOrCast(generator, target.DeclaringType);
            for (short index = 1; index < parameterTypes.Count; index++) {
                generator.Emit(OpCodes.Ldarg, index);
            }
            generator.Emit(isVirtualCall ? OpCodes.Callvirt : OpCodes.Call, target);
            generator.Emit(OpCodes.Ret);
            return invoker;
        }
    }
    private static class DelegateFactory {
        // Where nothing can be emitted: a delegate on the method's own code, bound to target.
        public static object CreateDelegate(object target, MethodBase method, out MethodInfo invokeMethod) {
            MethodInfo info = (MethodInfo)method;
            Type delegateType = System.Linq.Expressions.Expression.GetDelegateType(info.GetParameters().Select(parameter => parameter.ParameterType).Concat(new[] { info.ReturnType }).ToArray());
            invokeMethod = delegateType.GetMethod("Invoke");
            return Activator.CreateInstance(delegateType, target, info.MethodHandle.GetFunctionPointer());
        }
    }
    private static class TypeHelper {
        public static Type Unwrap(Type type) {
            return (type.IsByRef || type.IsPointer) ? type.GetElementType() : type;
        }
    }
}

// A member named in the stream: kind 0 is a metadata token of the module; otherwise the token is the member's
// position in the stream and the record says what it is (a type name, MemberRecord, LabeledNode or CallSiteInfo).
internal sealed class MemberToken {
    private readonly int kind;
    private readonly int token;
    private readonly object record;

    public MemberToken(int kind, int token, object record) {
        this.kind = kind;
        this.token = token;
        this.record = record;
    }

    public int GetKind() {
        return this.kind;
    }

    public int GetToken() {
        return this.token;
    }

    public object GetRecord() {
        return this.record;
    }

    // A type named by its position, read where it is resolved.
    public static MemberToken ReadTypeReference(BinaryDataReader reader) {
        return new MemberToken(1, reader.ReadInt32(), null);
    }
}

// A method: its name, declaring type, return type and parameter types.
internal sealed class MemberRecord {
    private readonly string name;
    private readonly MemberToken declaringType;
    private readonly MemberToken returnType;
    private readonly MemberToken[] parameters;
    private readonly int flags;

    public MemberRecord(BinaryDataReader reader) {
        this.name = reader.ReadString();
        this.declaringType = MemberToken.ReadTypeReference(reader);
        this.returnType = MemberToken.ReadTypeReference(reader);
        this.parameters = new MemberToken[reader.ReadInt32()];
        for (int index = 0; index < this.parameters.Length; index++) {
            this.parameters[index] = MemberToken.ReadTypeReference(reader);
        }
        this.flags = reader.ReadByte();
    }

    public string Name() {
        return this.name;
    }

    public MemberToken DeclaringType() {
        return this.declaringType;
    }

    public MemberToken ReturnType() {
        return this.returnType;
    }

    public MemberToken[] Parameters() {
        return this.parameters;
    }

    public bool IsStatic() {
        return (this.flags & 1) != 0;
    }

    // A generic method's instance.
    public bool IsGenericMethod() {
        return (this.flags & 2) != 0;
    }
}

// A field: its declaring type, name and whether it is static.
internal sealed class LabeledNode {
    private readonly MemberToken declaringType;
    private readonly string name;
    private readonly bool isStatic;

    public LabeledNode(BinaryDataReader reader) {
        this.declaringType = MemberToken.ReadTypeReference(reader);
        this.name = reader.ReadString();
        this.isStatic = reader.ReadBoolean();
    }

    public MemberToken GetDeclaringType() {
        return this.declaringType;
    }

    public string GetName() {
        return this.name;
    }

    public bool IsStatic() {
        return this.isStatic;
    }
}

internal sealed class CallSiteInfo {
    private readonly int token;
    private readonly int flags;

    public CallSiteInfo(int token, int flags) {
        this.token = token;
        this.flags = flags;
    }

    public int GetToken() {
        return this.token;
    }

    public int GetFlags() {
        return this.flags;
    }
}

// An exception clause: its kind (0 = catch), catch type position and the try and handler offsets.
internal sealed class RangeInfo {
    private int kind;
    private int catchType;
    private uint tryStart;
    private uint tryEnd;
    private uint handlerStart;
    private uint handlerEnd;

    public int Kind() {
        return this.kind;
    }

    public void Kind(int value) {
        this.kind = value;
    }

    public int CatchType() {
        return this.catchType;
    }

    public void CatchType(int value) {
        this.catchType = value;
    }

    public uint TryStart() {
        return this.tryStart;
    }

    public void TryStart(uint value) {
        this.tryStart = value;
    }

    public uint TryEnd() {
        return this.tryEnd;
    }

    public void TryEnd(uint value) {
        this.tryEnd = value;
    }

    public uint HandlerStart() {
        return this.handlerStart;
    }

    public void HandlerStart(uint value) {
        this.handlerStart = value;
    }

    public void HandlerEnd(uint value) {
        this.handlerEnd = value;
    }
}
