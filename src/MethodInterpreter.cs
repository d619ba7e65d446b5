using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Diagnostics;
using System.Runtime.InteropServices;
internal sealed partial class MethodInterpreter {
    private void ExecuteLoadVirtualFunction(ValueDescriptor operand) {
        MethodBase method = this.ResolveMethodToken(((IntegerValue)operand).GetValue());
        Type declaringType = method.DeclaringType;
        Type runtimeType = this.PopOperand().ToObject().GetType();
        ParameterInfo[] parameters = method.GetParameters();
        Type[] parameterTypes = new Type[parameters.Length];
        for (int index = 0; index < parameters.Length; index++) {
            parameterTypes[index] = parameters[index].ParameterType;
        }
        MethodBase target = null;
        for (Type current = runtimeType; (current != null) && (current != declaringType); current = current.BaseType) {
            MethodInfo candidate = current.GetMethod(method.Name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.ExactBinding, null, CallingConventions.Any, parameterTypes, null);
            if ((candidate != null) && (candidate.GetBaseDefinition() == method)) {
                target = candidate;
                break;
            }
        }
        if (target == null) {
            target = method;
        }
        MethodBaseValue value = new MethodBaseValue();
        value.MethodBase(target);
        this.PushValue(value);
    }
    private void ExecuteShiftRight(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        this.PushValue(this.ShiftValues(left, right, false));
    }
    private void StoreIndirect() {
        ValueDescriptor value = this.PopOperand();
        OpaqueValue target = (OpaqueValue)(this.PopOperand());
        this.StoreMemberValue(target, value);
    }
    private static bool IsLessThan(ValueDescriptor left, ValueDescriptor right) {
        bool result = false;
        switch (left.GetTypeCode()) {
            case  17:
                if (right.GetTypeCode() == 16) {
                    IntegerValue converted = new IntegerValue();
                    converted.SetValue(System.Convert.ToInt32(((EnumValue)right).GetEnum()));
                    return MethodInterpreter.IsLessThan(left, converted);
                }
                result = (((IntegerValue)left).GetValue() < ((IntegerValue)right).GetValue());
                break;
            case  23:
                if (right.GetTypeCode() == 16) {
                    LongValue converted = new LongValue();
                    converted.Value(System.Convert.ToInt64(((EnumValue)right).GetEnum()));
                    return MethodInterpreter.IsLessThan(left, converted);
                }
                if (right.GetTypeCode() == 17) {
                    LongValue widened = new LongValue();
                    widened.Value(((IntegerValue)right).GetValue());
                    return MethodInterpreter.IsLessThan(left, widened);
                }
                result = (((LongValue)left).Value() < ((LongValue)right).Value());
                break;
            case  16:
                LongValue enumValue = new LongValue();
                enumValue.Value(System.Convert.ToInt64(((EnumValue)left).GetEnum()));
                return MethodInterpreter.IsLessThan(enumValue, right);
            case  1:
                result = (((DoubleValue)left).GetValue() < ((DoubleValue)right).GetValue());
                break;
        }
        return result;
    }
    private void ExecuteConvertInt64Overflow(ValueDescriptor operand) {
        this.ConvertToInt64Value(true);
    }
    private void ExecuteCompareLessUnsigned(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        IntegerValue result = new IntegerValue();
        result.SetValue((MethodInterpreter.IsLessThanUnsigned(left, right) ? 1 : 0));
        this.PushValue(result);
    }
    private void ExecuteWithHandlers() {
        try {
            this.ExecuteInstructions();
        }
        catch (Exception exception) {
            this.DispatchHandlers(exception, 0u);
            this.ExecuteInstructions();
        }
    }
    private void ExecuteBranchIfGreater(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        if (IsGreaterThan(this.PopOperand(), right)) {
            uint target = ((UInt32Value)operand).GetValue();
            this.SetPendingTarget(target);
        }
    }
    private void ExecuteBranchIfLessUnsigned(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        if (MethodInterpreter.IsLessThanUnsigned(this.PopOperand(), right)) {
            uint target = ((UInt32Value)operand).GetValue();
            this.SetPendingTarget(target);
        }
    }
    private void ExecuteStoreLocalShort(ValueDescriptor operand) {
        ByteValue index = ((ByteValue)(operand));
        this.localValues[index.Value()].ConvertFrom(this.PopOperand());
    }
    private FieldInfo ResolveFieldToken(int token, MemberToken memberToken, ref bool cacheable) {
        if (memberToken.GetKind() == 0) {
            cacheable = false;
            return this.module.ResolveField(memberToken.GetToken());
        }
        else {
            LabeledNode node = ((LabeledNode)(memberToken.GetRecord()));
            Type declaringType = this.ResolveType(node.GetDeclaringType().GetToken(), false);
            if (declaringType.IsGenericType) {
                cacheable = false;
            }
            BindingFlags flags = this.BuildBindingFlags(node.IsStatic());
            return declaringType.GetField(node.GetName(), flags);
        }
    }
    private void ExecuteConvertIntPtr(ValueDescriptor operand) {
        this.ConvertToIntPtr(false);
    }
    private ValueDescriptor AddValues(ValueDescriptor left, ValueDescriptor right, bool checkOverflow, bool unsigned) {
        if (left.GetTypeCode() == 17) {
            if (right.GetTypeCode() == 17) {
                if (!unsigned) {
                    int first = ((IntegerValue)left).GetValue();
                    int second = ((IntegerValue)right).GetValue();
                    int sum;
                    if (checkOverflow) {
                        sum = checked((first + second));
                    }
                    else {
                        sum = (first + second);
                    }
                    IntegerValue signedResult = new IntegerValue();
                    signedResult.SetValue(sum);
                    return signedResult;
                }
                else {
                    uint firstUnsigned = ((uint)(((IntegerValue)left).GetValue()));
                    uint secondUnsigned = ((uint)(((IntegerValue)right).GetValue()));
                    uint unsignedSum;
                    if (checkOverflow) {
                        unsignedSum = checked((firstUnsigned + secondUnsigned));
                    }
                    else {
                        unsignedSum = (firstUnsigned + secondUnsigned);
                    }
                    IntegerValue unsignedResult = new IntegerValue();
                    unsignedResult.SetValue(((int)(unsignedSum)));
                    return unsignedResult;
                }
            }
            else if (right.GetTypeCode() == 23) {
                LongValue widened = new LongValue();
                widened.Value(((IntegerValue)left).GetValue());
                return this.AddInt64(widened, right, checkOverflow, unsigned);
            }
            else if (right.GetTypeCode() == 16) {
                Type underlying = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                    LongValue widened = new LongValue();
                    widened.Value(((IntegerValue)left).GetValue());
                    LongValue enumValue = new LongValue();
                    enumValue.Value(System.Convert.ToInt64(right.ToObject()));
                    return this.AddInt64(widened, enumValue, checkOverflow, unsigned);
                }
                IntegerValue enumInteger = new IntegerValue();
                enumInteger.SetValue(System.Convert.ToInt32(right.ToObject()));
                return this.AddValues(left, enumInteger, checkOverflow, unsigned);
            }
        }
        if (left.GetTypeCode() == 23) {
            if (right.GetTypeCode() == 23) {
                return this.AddInt64(left, right, checkOverflow, unsigned);
            }
            else if (right.GetTypeCode() == 17) {
                LongValue widened = new LongValue();
                widened.Value(((IntegerValue)right).GetValue());
                return this.AddInt64(left, widened, checkOverflow, unsigned);
            }
            else if (right.GetTypeCode() == 16) {
                Type underlying = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                    LongValue enumValue = new LongValue();
                    enumValue.Value(System.Convert.ToInt64(right.ToObject()));
                    return this.AddInt64(left, enumValue, checkOverflow, unsigned);
                }
                IntegerValue enumInteger = new IntegerValue();
                enumInteger.SetValue(System.Convert.ToInt32(right.ToObject()));
                return this.AddInt64(left, enumInteger, checkOverflow, unsigned);
            }
        }
        if (((left.GetTypeCode() == 1) && (right.GetTypeCode() == 1))) {
            DoubleValue doubleResult = new DoubleValue();
            doubleResult.SetValue((((DoubleValue)left).GetValue() + ((DoubleValue)right).GetValue()));
            return doubleResult;
        }
        if (left.GetTypeCode() == 16) {
            Type underlying = Enum.GetUnderlyingType(left.ToObject().GetType());
            if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                LongValue enumValue = new LongValue();
                enumValue.Value(System.Convert.ToInt64(left.ToObject()));
                return this.AddValues(enumValue, right, checkOverflow, unsigned);
            }
            IntegerValue enumInteger = new IntegerValue();
            enumInteger.SetValue(System.Convert.ToInt32(left.ToObject()));
            return this.AddValues(enumInteger, right, checkOverflow, unsigned);
        }
        else {
            throw new InvalidOperationException();
        }
    }
    private void ExecuteConvertUIntPtrOverflow(ValueDescriptor operand) {
        this.ConvertToUIntPtr(true);
    }
    private void ExecuteNot(ValueDescriptor operand) {
        ValueDescriptor value = this.PopOperand();
        this.PushValue(this.BitwiseNot(value));
    }
    private void ExecuteConvertDouble(ValueDescriptor operand) {
        this.ConvertToType(typeof(double));
    }
    private void ExecuteIsInstance(ValueDescriptor operand) {
        int token = ((IntegerValue)operand).GetValue();
        Type type = this.ResolveType(token, true);
        ValueDescriptor value = this.PopOperand();
        if (this.IsInstanceCompatible(value, type)) {
            this.PushValue(value);
            return;
        }
        else {
            this.PushValue(new ObjectValue());
            return;
        }
    }
    public object LoadAndInvoke(Stream stream, string name, object[] arguments, Type[] classTypeArgs, Type[] methodTypeArgs, object[] state) {
        this.ilStream = stream;
        this.LoadFromStream(stream, name);
        return this.InvokeMethod(arguments, classTypeArgs, methodTypeArgs, state);
    }
    private void InvokeCall(MethodBase method, bool isVirtualCall) {
        ValueDescriptor instance;
        ValueDescriptor argument;
        object target;
        object[] arguments;
        int index;
        int position;
        object result;
        int count;
        bool useDynamicInvoker = (!isVirtualCall && IsOverriddenVirtual(method));
        if (useDynamicInvoker && MethodInterpreter.EmitSupport.IsEmitSupported) {
            method = MethodInterpreter.DynamicInvokerFactory.CreateDynamicInvoker(this, this.methodBody, method, isVirtualCall);
        }
        ParameterInfo[] parameters = method.GetParameters();
        count = parameters.Length;
        ValueDescriptor[] rawArguments = new ValueDescriptor[count];
        arguments = new object[count];
        OpaqueValue opaqueArgument;
        OpaqueValue constructedTarget;
        OpaqueValue opaqueInstance;
        OpaqueValue updatedInstance;
        OpaqueValue byRefArgument;
        ValueDescriptor resolvedInstance;
        ValueDescriptor converted;
        MethodBase invokedMethod;
        object invokedTarget;
        MethodInfo delegateMethod;
        Exception thrown;
        MethodInterpreter.ExecutionScope scope = default(MethodInterpreter.ExecutionScope);
        try {
            this.EnterSynchronizedScope(ref scope, method, isVirtualCall);
            for (index = (count - 1); (index >= 0); index--) {
                argument = this.PopOperand();
                rawArguments[index] = argument;
                if ((opaqueArgument = (argument as OpaqueValue)) != null) {
                    argument = this.ConvertOperandToValue(opaqueArgument);
                }
                if (argument.ValueType() != null) {
                    argument = ValueFactory.Create(null, argument.ValueType()).ConvertFrom(argument);
                }
                converted = ValueFactory.Create(null, parameters[index].ParameterType).ConvertFrom(argument);
                arguments[index] = converted.ToObject();
            }
            instance = null;
            if (!method.IsStatic) {
                instance = this.PopOperand();
                if (((instance != null) && (instance.ValueType() != null))) {
                    instance = ValueFactory.Create(null, instance.ValueType()).ConvertFrom(instance);
                }
            }
            result = null;
            try {
                if (method.IsConstructor) {
                    result = Activator.CreateInstance(method.DeclaringType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments, null);
                    if ((constructedTarget = (instance as OpaqueValue)) == null) {
                        throw new InvalidOperationException();
                    }
                    this.StoreMemberValue(constructedTarget, ValueFactory.Create(result, method.DeclaringType));
                }
                else {
                    target = null;
                    if (instance != null) {
                        resolvedInstance = instance;
                        if ((opaqueInstance = (instance as OpaqueValue)) != null) {
                            resolvedInstance = this.ConvertOperandToValue(opaqueInstance);
                        }
                        target = resolvedInstance.ToObject();
                    }
                    try {
                        if (!this.TryInvokeIntrinsic(method, target, ref result, arguments)) {
                            if ((isVirtualCall && !method.IsStatic) && (target == null)) {
                                throw new NullReferenceException();
                            }
                            if (!this.TryInterceptCall(method, target, rawArguments, arguments, isVirtualCall, ref result)) {
                                invokedMethod = method;
                                invokedTarget = target;
                                if ((useDynamicInvoker && !MethodInterpreter.EmitSupport.IsEmitSupported)) {
                                    invokedTarget = MethodInterpreter.DelegateFactory.CreateDelegate(target, method, out delegateMethod);
                                    invokedMethod = delegateMethod;
                                }
                                result = this.InvokeWithFallback(invokedMethod, invokedTarget, arguments, isVirtualCall);
                            }
                        }
                        if ((updatedInstance = (instance as OpaqueValue)) != null) {
                            this.StoreMemberValue(updatedInstance, ValueFactory.Create(target, method.DeclaringType));
                        }
                    }
                    catch (TargetInvocationException invocationException) {
                        thrown = (invocationException.InnerException ?? invocationException);
                        this.HandleException(thrown);
                    }
                }
            }
            finally {
                for (position = 0; position < rawArguments.Length; position++) {
                    if ((byRefArgument = (rawArguments[position] as OpaqueValue)) != null) {
                        this.StoreMemberValue(byRefArgument, ValueFactory.Create(arguments[position], null));
                    }
                }
            }
            MethodInfo methodInfo = (method as MethodInfo);
            if (methodInfo != null) {
                Type returnType = methodInfo.ReturnType;
                if (returnType != voidType) {
                    this.PushValue(ValueFactory.Create(result, returnType));
                }
            }
        }
        finally {
            this.ReleaseLock(ref scope);
        }
    }
    [DebuggerNonUserCode()]
    private MethodBase ResolveMethodReference(int token, MemberToken memberToken) {
        lock (memberCache) {
            bool cacheable = true;
            object cached;
            if (cacheable
                        && memberCache.TryGetValue(token, out cached)) {
                return ((MethodBase)(cached));
            }
            if (memberToken.GetKind() == 0) {
                MethodBase resolved = this.module.ResolveMethod(memberToken.GetToken());
                if (cacheable) {
                    memberCache.Add(token, resolved);
                }
                return resolved;
            }
            else {
                MemberRecord record = ((MemberRecord)(memberToken.GetRecord()));
                if (record.IsGenericMethod()) {
                    return this.ResolveMethod(record);
                }
                Type declaringType = this.ResolveType(record.DeclaringType().GetToken(), false);
                Type returnType = this.ResolveType(record.ReturnType().GetToken(), true);
                Type[] parameterTypes = new Type[record.Parameters().Length];
                for (int index = 0; index < parameterTypes.Length; index++) {
                    parameterTypes[index] = this.ResolveType(record.Parameters()[index].GetToken(), true);
                }
                if (declaringType.IsGenericType) {
                    cacheable = false;
                }
                if (record.Name() == StringResolver.Lookup(233187176)) {
                    ConstructorInfo constructor = declaringType.GetConstructor((BindingFlags.Instance | (BindingFlags.Public | BindingFlags.NonPublic)), null, CallingConventions.Any, parameterTypes, null);
                    if (constructor == null) {
                        throw new Exception();
                    }
                    if (cacheable) {
                        memberCache.Add(token, constructor);
                    }
                    return constructor;
                }
                BindingFlags flags = this.BuildBindingFlags(record.IsStatic());
                MethodInfo found = null;
                try {
                    found = declaringType.GetMethod(record.Name(), flags, null, CallingConventions.Any, parameterTypes, null);
                }
                catch (AmbiguousMatchException) {
                    MethodInfo[] methods = declaringType.GetMethods(flags);
                    for (int candidateIndex = 0; (candidateIndex < methods.Length); candidateIndex++) {
                        MethodInfo candidate = methods[candidateIndex];
                        if (((candidate.Name != record.Name()) 
                                    || (candidate.ReturnType != returnType))) {
                            continue;
                        }
                        ParameterInfo[] candidateParameters = candidate.GetParameters();
                        if ((candidateParameters.Length != parameterTypes.Length)) {
                            continue;
                        }
                        bool mismatch = false;
                        for (int parameterIndex = 0; (parameterIndex < parameterTypes.Length); parameterIndex++) {
                            if ((candidateParameters[parameterIndex].ParameterType != parameterTypes[parameterIndex])) {
                                mismatch = true;
                                break;
                            }
                        }
                        if (!mismatch) {
                            found = (candidate);
                            break;
                        }
                    }
                }
                if (found == null) {
                    throw new Exception(string.Format(StringResolver.Lookup(233187172), declaringType.Name, record.Name()));
                }
                if (cacheable) {
                    memberCache.Add(token, found);
                }
                return found;
            }
        }
    }
    private void ConvertToByte(bool checkOverflow) {
        ValueDescriptor value = this.PopOperand();
        int typeCode = value.GetTypeCode();
        byte converted;
        switch (typeCode) {
            case  17:
                if (checkOverflow) {
                    converted = checked((byte)(((uint)(((IntegerValue)value).GetValue()))));
                }
                else {
                    converted = ((byte)(((IntegerValue)value).GetValue()));
                }
                break;
            case  23:
                if (checkOverflow) {
                    converted = checked((byte)(((ulong)(((LongValue)value).Value()))));
                }
                else {
                    converted = ((byte)(((LongValue)value).Value()));
                }
                break;
            case  16:
                if (checkOverflow) {
                    converted = checked((byte)(System.Convert.ToUInt64(((EnumValue)value).GetEnum())));
                }
                else {
                    converted = ((byte)(System.Convert.ToInt64(((EnumValue)value).GetEnum())));
                }
                break;
            case  1:
                if (checkOverflow) {
                    converted = checked((byte)(((DoubleValue)value).GetValue()));
                }
                else {
                    converted = ((byte)(((DoubleValue)value).GetValue()));
                }
                break;
            default:
                throw new InvalidOperationException();
        }
        IntegerValue result = new IntegerValue();
        result.SetValue(converted);
        this.PushValue(result);
    }
    private static RangeInfo ReadRange(BinaryDataReader reader) {
        RangeInfo range = new RangeInfo();
        range.Kind(reader.ReadByte());
        range.CatchType(reader.ReadInt32());
        range.TryStart(reader.ReadUInt32());
        range.TryEnd(reader.ReadUInt32());
        range.HandlerStart(reader.ReadUInt32());
        range.HandlerEnd(reader.ReadUInt32());
        return range;
    }
    private void ExecuteCallSite(CallSiteInfo callSite) {
        MemberToken memberToken = this.ReadMemberToken(callSite.GetToken());
        MemberRecord record = ((MemberRecord)(memberToken.GetRecord()));
        MethodBase method = this.ResolveMethodReference(callSite.GetToken(), memberToken);
        int flags = callSite.GetFlags();
        bool isVirtualCall = ((flags & 1073741824) != 0);
        flags = (flags & ~1073741824);
        Type[] savedMethodTypeArgs = this.methodTypeArgs;
        Type[] savedClassTypeArguments = this.classTypeArguments;

        try {
            this.methodTypeArgs = (((method is ConstructorInfo)
                        ? null
                        : method.GetGenericArguments()));
            this.classTypeArguments = method.DeclaringType.GetGenericArguments();

            this.InvokeMethodBody(flags, this.methodTypeArgs, this.classTypeArguments, isVirtualCall);
        }
        finally {
            this.methodTypeArgs = savedMethodTypeArgs;
            this.classTypeArguments = savedClassTypeArguments;
        }
    }
    private void ExecuteConvertUnsignedToDouble(ValueDescriptor operand) {
        ValueDescriptor value = this.PopOperand();
        int typeCode = value.GetTypeCode();
        double converted;
        switch (typeCode) {
            case  17:
                converted = ((uint)(((IntegerValue)value).GetValue()));
                break;
            case  23:
                converted = ((ulong)(((LongValue)value).Value()));
                break;
            case  16:
                converted = (System.Convert.ToUInt64(((EnumValue)value).GetEnum()));
                break;
            default:
                throw new InvalidOperationException();
        }
        DoubleValue result = new DoubleValue();
        result.SetValue(converted);
        this.PushValue(result);
    }
    private void ExecuteBranchIfTrue(ValueDescriptor operand) {
        ValueDescriptor value = this.PopOperand();
        bool condition = false;
        switch (value.GetTypeCode()) {
            case  17:
                condition = (((IntegerValue)value).GetValue() != 0);
                break;
            case  23:
                condition = (((LongValue)value).Value() != 0L);
                break;
            case  21:
                condition = (((IntPtrValue)value).Value() != System.IntPtr.Zero);
                break;
            case  9:
                condition = (((NativeIntValue)value).GetNativeValue() != System.UIntPtr.Zero);
                break;
            case  16:
                condition = System.Convert.ToBoolean(((EnumValue)value).GetEnum());
                break;
            case  14:
                condition = (((ObjectValue)value).Value() != null);
                break;
            default:
                condition = (value.ToObject() != null);
                break;
        }
        if (condition) {
            uint target = ((UInt32Value)operand).GetValue();
            this.SetPendingTarget(target);
        }
    }
    private void ExecuteLoadConstant8(ValueDescriptor operand) {
        IntegerValue value = new IntegerValue();
        value.SetValue(8);
        this.PushValue(value);
    }
    private void ExecuteUnsupported(ValueDescriptor operand) {
        throw new NotSupportedException(StringResolver.Lookup(233186628));
    }
    private void ExecuteLoadConstant0(ValueDescriptor operand) {
        IntegerValue value = new IntegerValue();
        value.SetValue(0);
        this.PushValue(value);
    }
    private void ExecuteLoadElementByte(ValueDescriptor operand) {
        this.LoadArrayElement(typeof(byte));
    }
    private void ExecuteBreak(ValueDescriptor operand) {
        Debugger.Break();
    }
    private void ExecuteLoadLocal3(ValueDescriptor operand) {
        this.PushValue(this.localValues[3].Clone());
    }
    private void ExecuteStoreElementFloat(ValueDescriptor operand) {
        this.StoreArrayElement(typeof(float));
    }
    private void ExecuteLoadLocalAddress(ValueDescriptor operand) {
        Int64Value index = ((Int64Value)(operand));
        ByteArrayValue reference = new ByteArrayValue();
        reference.SetIndex(index.GetValue());
        this.PushValue(reference);
    }
    private void ExecuteLoadLocalAddressShort(ValueDescriptor operand) {
        ByteValue index = ((ByteValue)(operand));
        ByteArrayValue reference = new ByteArrayValue();
        reference.SetIndex(index.Value());
        this.PushValue(reference);
    }
    private void ExecuteInstructions() {
        long offset = this.codeReader.GetSource().GetOffset();
        while (!this.hasReturned) {
            if (this.pendingTarget.HasValue) {
                this.codeReader.GetSource().SetOffset(this.pendingTarget.Value);
                this.pendingTarget = null;
            }
            this.RunToNextJump();
            if (this.codeReader.GetSource().GetLimit() >= offset && !this.pendingTarget.HasValue) {
                break;
            }
        }
    }
    private void ExecuteConvertInt16OverflowUnsigned(ValueDescriptor operand) {
        ValueDescriptor value = this.PopOperand();
        int typeCode = value.GetTypeCode();
        short converted;
        switch (typeCode) {
            case  17:
                converted = checked((short)(((uint)(((IntegerValue)value).GetValue()))));
                break;
            case  23:
                converted = checked((short)(((ulong)(((LongValue)value).Value()))));
                break;
            case  16:
                converted = checked((short)(System.Convert.ToUInt64(((EnumValue)value).GetEnum())));
                break;
            case  1:
                converted = checked((short)(((DoubleValue)value).GetValue()));
                break;
            default:
                throw new InvalidOperationException();
        }
        IntegerValue result = new IntegerValue();
        result.SetValue(converted);
        this.PushValue(result);
    }
    private void ConvertToInt64Value(bool checkOverflow) {
        ValueDescriptor value = this.PopOperand();
        int typeCode = value.GetTypeCode();
        long converted;
        switch (typeCode) {
            case  17:
                if (checkOverflow) {
                    converted = (((IntegerValue)value).GetValue());
                }
                else {
                    converted = (((IntegerValue)value).GetValue());
                }
                break;
            case  23:
                if (checkOverflow) {
                    converted = (((LongValue)value).Value());
                }
                else {
                    converted = (((LongValue)value).Value());
                }
                break;
            case  16:
                if (checkOverflow) {
                    converted = System.Convert.ToInt64(((EnumValue)value).GetEnum());
                }
                else {
                    converted = System.Convert.ToInt64(((EnumValue)value).GetEnum());
                }
                break;
            case  1:
                if (checkOverflow) {
                    converted = checked((long)(((DoubleValue)value).GetValue()));
                }
                else {
                    converted = ((long)(((DoubleValue)value).GetValue()));
                }
                break;
            default:
                throw new InvalidOperationException();
        }
        LongValue result = new LongValue();
        result.Value(converted);
        this.PushValue(result);
    }
    private void ExecuteDivideUnsigned(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        this.PushValue(this.DivideValues(left, right, true));
    }
    private void ExecuteSizeOf(ValueDescriptor operand) {
        int token = ((IntegerValue)operand).GetValue();
        Type type = this.ResolveType(token, true);
        IntegerValue size = new IntegerValue();
        size.SetValue(Marshal.SizeOf(type));
        this.PushValue(size);
    }
    private void ExecuteConvertInt32Overflow(ValueDescriptor operand) {
        this.ConvertToInt32(true);
    }
    private void ExecuteOr(ValueDescriptor operand) {
        ValueDescriptor right = this.PopOperand();
        ValueDescriptor left = this.PopOperand();
        this.PushValue(this.BitwiseOrValues(left, right));
    }
    private void ExecuteStoreLocal2(ValueDescriptor operand) {
        this.StoreLocal(2);
    }
    private ValueDescriptor BitwiseNot(ValueDescriptor value) {
        if (value.GetTypeCode() == 17) {
            int integer = ((IntegerValue)value).GetValue();
            IntegerValue integerResult = new IntegerValue();
            integerResult.SetValue(~integer);
            return integerResult;
        }
        else if (value.GetTypeCode() == 23) {
            long longInteger = ((LongValue)value).Value();
            LongValue longResult = new LongValue();
            longResult.Value(~longInteger);
            return longResult;
        }
        else if (value.GetTypeCode() == 16) {
            Type underlying = Enum.GetUnderlyingType(value.ToObject().GetType());
            if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                long enumLong = System.Convert.ToInt64(value.ToObject());
                LongValue enumLongResult = new LongValue();
                enumLongResult.Value(~enumLong);
                return enumLongResult;
            }
            int enumInteger = System.Convert.ToInt32(value.ToObject());
            IntegerValue enumIntegerResult = new IntegerValue();
            enumIntegerResult.SetValue(~enumInteger);
            return enumIntegerResult;
        }
        else {
            throw new InvalidOperationException();
        }
    }
    private void ExecuteLeave(ValueDescriptor operand) {
        uint target = ((UInt32Value)operand).GetValue();
        this.DispatchHandlers(null, target);
    }
    [DebuggerNonUserCode()]
    private MethodBase ResolveMethodToken(int token) {
        MemberToken memberToken = this.ReadMemberToken(token);
        MethodBase method = this.ResolveMethodReference(token, memberToken);
        this.CheckSecurityTransparency(method);
        return method;
    }
    private void ExecuteConvertSByte(ValueDescriptor operand) {
        this.ConvertToSByte(false);
    }
    private ValueDescriptor SubtractValues(ValueDescriptor left, ValueDescriptor right, bool checkOverflow, bool unsigned) {
        if (left.GetTypeCode() == 17) {
            if (right.GetTypeCode() == 17) {
                if (!unsigned) {
                    int first = ((IntegerValue)left).GetValue();
                    int second = ((IntegerValue)right).GetValue();
                    int difference;
                    if (checkOverflow) {
                        difference = checked((first - second));
                    }
                    else {
                        difference = (first - second);
                    }
                    IntegerValue signedResult = new IntegerValue();
                    signedResult.SetValue(difference);
                    return signedResult;
                }
                else {
                    uint firstUnsigned = ((uint)(((IntegerValue)left).GetValue()));
                    uint secondUnsigned = ((uint)(((IntegerValue)right).GetValue()));
                    uint unsignedDifference;
                    if (checkOverflow) {
                        unsignedDifference = checked((firstUnsigned - secondUnsigned));
                    }
                    else {
                        unsignedDifference = (firstUnsigned - secondUnsigned);
                    }
                    IntegerValue unsignedResult = new IntegerValue();
                    unsignedResult.SetValue(((int)(unsignedDifference)));
                    return unsignedResult;
                }
            }
            else if (right.GetTypeCode() == 23) {
                LongValue widened = new LongValue();
                widened.Value(((IntegerValue)left).GetValue());
                return this.SubtractInt64(widened, right, checkOverflow, unsigned);
            }
            else if (right.GetTypeCode() == 16) {
                Type underlying = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                    LongValue widened = new LongValue();
                    widened.Value(((IntegerValue)left).GetValue());
                    LongValue enumValue = new LongValue();
                    enumValue.Value(System.Convert.ToInt64(right.ToObject()));
                    return this.SubtractInt64(widened, enumValue, checkOverflow, unsigned);
                }
                IntegerValue enumInteger = new IntegerValue();
                enumInteger.SetValue(System.Convert.ToInt32(right.ToObject()));
                return this.SubtractValues(left, enumInteger, checkOverflow, unsigned);
            }
        }
        if (left.GetTypeCode() == 23) {
            if (right.GetTypeCode() == 23) {
                return this.SubtractInt64(left, right, checkOverflow, unsigned);
            }
            else if (right.GetTypeCode() == 17) {
                LongValue widened = new LongValue();
                widened.Value(((IntegerValue)right).GetValue());
                return this.SubtractInt64(left, widened, checkOverflow, unsigned);
            }
            else if (right.GetTypeCode() == 16) {
                Type underlying = Enum.GetUnderlyingType(right.ToObject().GetType());
                if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                    LongValue enumValue = new LongValue();
                    enumValue.Value(System.Convert.ToInt64(right.ToObject()));
                    return this.SubtractInt64(left, enumValue, checkOverflow, unsigned);
                }
                IntegerValue enumInteger = new IntegerValue();
                enumInteger.SetValue(System.Convert.ToInt32(right.ToObject()));
                return this.SubtractInt64(left, enumInteger, checkOverflow, unsigned);
            }
        }
        if (((left.GetTypeCode() == 1) && (right.GetTypeCode() == 1))) {
            DoubleValue doubleResult = new DoubleValue();
            doubleResult.SetValue((((DoubleValue)left).GetValue() - ((DoubleValue)right).GetValue()));
            return doubleResult;
        }
        if (left.GetTypeCode() == 16) {
            Type underlying = Enum.GetUnderlyingType(left.ToObject().GetType());
            if (((underlying == typeof(long)) || (underlying == typeof(ulong)))) {
                LongValue enumValue = new LongValue();
                enumValue.Value(System.Convert.ToInt64(left.ToObject()));
                return this.SubtractValues(enumValue, right, checkOverflow, unsigned);
            }
            IntegerValue enumInteger = new IntegerValue();
            enumInteger.SetValue(System.Convert.ToInt32(left.ToObject()));
            return this.SubtractValues(enumInteger, right, checkOverflow, unsigned);
        }
        else {
            throw new InvalidOperationException();
        }
    }
    private void ExecuteLoadArgument2(ValueDescriptor operand) {
        this.PushValue(this.argumentValues[2].Clone());
    }
    private void ExecuteNop(ValueDescriptor operand) {
    }
    private static bool IsLessThanUnsigned(ValueDescriptor left, ValueDescriptor right) {
        bool result = false;
        int typeCode = left.GetTypeCode();
        switch (typeCode) {
            case  17:
                if (right.GetTypeCode() == 16) {
                    IntegerValue converted = new IntegerValue();
                    converted.SetValue(System.Convert.ToInt32(((EnumValue)right).GetEnum()));
                    return MethodInterpreter.IsLessThanUnsigned(left, converted);
                }
                result = (((uint)(((IntegerValue)left).GetValue())) < ((uint)(((IntegerValue)right).GetValue())));
                break;
            case  23:
                if (right.GetTypeCode() == 16) {
                    LongValue converted = new LongValue();
                    converted.Value(System.Convert.ToInt64(((EnumValue)right).GetEnum()));
                    return MethodInterpreter.IsLessThanUnsigned(left, converted);
                }
                if (right.GetTypeCode() == 17) {
                    LongValue widened = new LongValue();
                    widened.Value(((IntegerValue)right).GetValue());
                    return MethodInterpreter.IsLessThanUnsigned(left, widened);
                }
                result = (((ulong)(((LongValue)left).Value())) < ((ulong)(((LongValue)right).Value())));
                break;
            case  16:
                LongValue enumValue = new LongValue();
                enumValue.Value(System.Convert.ToInt64(((EnumValue)left).GetEnum()));
                return MethodInterpreter.IsLessThanUnsigned(enumValue, right);
            case  1:
                double firstDouble = ((DoubleValue)left).GetValue();
                double secondDouble = ((DoubleValue)right).GetValue();
                result = ((firstDouble < secondDouble) 
                            || (double.IsNaN(firstDouble) || double.IsNaN(secondDouble)));
                break;
        }
        return result;
    }
    private void ExecuteStoreLocalIndexed(ValueDescriptor operand) {
        Int64Value index = ((Int64Value)(operand));
        ValueDescriptor value = this.PopOperand();
        this.localValues[index.GetValue()].ConvertFrom(value);
    }
    private static void EmitUnboxOrCast(ILGenerator generator, Type type) {
        if (type.IsValueType || TypeHelper.Unwrap(type).IsGenericParameter) {
            generator.Emit(OpCodes.Unbox_Any, type);
        }
        else {
            EmitCastIfNeeded(generator, type);
        }
    }
    private void ExecuteLoadStaticField(ValueDescriptor operand) {
        int token = ((IntegerValue)operand).GetValue();
        FieldInfo field = this.ResolveField(token);
        this.PushValue(ValueFactory.Create(field.GetValue(null), field.FieldType));
    }
    private void ExecuteStoreIndirect(ValueDescriptor operand) {
        this.StoreIndirect();
    }
    private void ExecuteConvertSByteOverflow(ValueDescriptor operand) {
        this.ConvertToType(typeof(sbyte));
    }
    private void ExecuteConvertInt32(ValueDescriptor operand) {
        this.ConvertToInt32(false);
    }
}
