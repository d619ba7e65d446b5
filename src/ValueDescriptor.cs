using System;

// A value the interpreter holds: its kind (GetTypeCode), its value and the type it was declared with.
internal abstract class ValueDescriptor {
    private Type valueType;

    public abstract object GetValue();

    public abstract void SetValue(object value);

    public abstract int GetTypeCode();

    public abstract ValueDescriptor Copy(ValueDescriptor source);

    public abstract ValueDescriptor Clone();

    public Type ValueType() {
        return this.valueType;
    }

    public void ValueType(Type type) {
        this.valueType = type;
    }

    // A char is held as its UTF-16 code and comes back as a char.
    public object ToObject() {
        if (this.valueType == typeof(char)) {
            return System.Convert.ToChar(this.GetValue());
        }
        return this.GetValue();
    }

    // Takes the source's value, converted to this descriptor's kind; the declared type stays.
    public ValueDescriptor ConvertFrom(ValueDescriptor source) {
        Type type = this.valueType;
        this.Copy(source);
        this.valueType = type;
        return this;
    }

    internal static long ToInt64(ValueDescriptor source) {
        switch (source.GetTypeCode()) {
            case 0:
                return (long)(((FloatValue)source).Value());
            case 1:
                return (long)(((DoubleValue)source).GetValue());
            case 3:
                return ((SByteValue)source).GetSByte();
            case 5:
                return ((UInt32Value)source).GetValue();
            case 7:
                return ((Int64Value)source).GetValue();
            case 9:
                return unchecked((long)(((NativeIntValue)source).GetNativeValue().ToUInt64()));
            case 13:
                return unchecked((long)(((UnsignedLongValue)source).GetValue()));
            case 17:
                return ((IntegerValue)source).GetValue();
            case 18:
                return ((BooleanValue)source).Value() ? 1 : 0;
            case 20:
                return ((ByteValue)source).Value();
            case 21:
                return ((IntPtrValue)source).Value().ToInt64();
            case 22:
                return ((ByteValue2)source).Value();
            case 23:
                return ((LongValue)source).Value();
            case 14:
            case 16:
                return System.Convert.ToInt64(source.GetValue());
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    internal static double ToDouble(ValueDescriptor source) {
        switch (source.GetTypeCode()) {
            case 0:
                return ((FloatValue)source).Value();
            case 1:
                return ((DoubleValue)source).GetValue();
            case 9:
                return ((NativeIntValue)source).GetNativeValue().ToUInt64();
            case 13:
                return ((UnsignedLongValue)source).GetValue();
            case 14:
                return System.Convert.ToDouble(((ObjectValue)source).Value());
            default:
                return ToInt64(source);
        }
    }
}

// The typed kinds: a typed accessor hides GetValue() with new where it needs the name.
internal abstract class ValueBase<T> : ValueDescriptor {
    protected T value;

    public override object GetValue() {
        return this.value;
    }

    public override void SetValue(object value) {
        this.value = (T)System.Convert.ChangeType(value, typeof(T));
    }

    public override ValueDescriptor Clone() {
        return (ValueDescriptor)this.MemberwiseClone();
    }

    public override ValueDescriptor Copy(ValueDescriptor source) {
        this.ValueType(source.ValueType());
        this.value = this.ConvertValue(source);
        return this;
    }

    protected abstract T ConvertValue(ValueDescriptor source);
}

internal sealed class IntegerValue : ValueBase<int> {
    public new int GetValue() {
        return this.value;
    }

    public void SetValue(int value) {
        this.value = value;
    }

    public override int GetTypeCode() {
        return 17;
    }

    protected override int ConvertValue(ValueDescriptor source) {
        return unchecked((int)ToInt64(source));
    }
}

internal sealed class LongValue : ValueBase<long> {
    public long Value() {
        return this.value;
    }

    public void Value(long value) {
        this.value = value;
    }

    public override int GetTypeCode() {
        return 23;
    }

    protected override long ConvertValue(ValueDescriptor source) {
        return ToInt64(source);
    }
}

internal sealed class DoubleValue : ValueBase<double> {
    public new double GetValue() {
        return this.value;
    }

    public void SetValue(double value) {
        this.value = value;
    }

    public override int GetTypeCode() {
        return 1;
    }

    protected override double ConvertValue(ValueDescriptor source) {
        return ToDouble(source);
    }
}

internal sealed class FloatValue : ValueBase<float> {
    public float Value() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 0;
    }

    protected override float ConvertValue(ValueDescriptor source) {
        return (float)ToDouble(source);
    }
}

internal sealed class UInt32Value : ValueBase<uint> {
    public new uint GetValue() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 5;
    }

    protected override uint ConvertValue(ValueDescriptor source) {
        return unchecked((uint)ToInt64(source));
    }
}

// An unsigned 16-bit value (ushort, and char by its code).
internal sealed class Int64Value : ValueBase<ushort> {
    public new ushort GetValue() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 7;
    }

    protected override ushort ConvertValue(ValueDescriptor source) {
        return unchecked((ushort)ToInt64(source));
    }
}

internal sealed class UnsignedLongValue : ValueBase<ulong> {
    public new ulong GetValue() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 13;
    }

    protected override ulong ConvertValue(ValueDescriptor source) {
        return unchecked((ulong)ToInt64(source));
    }
}

internal sealed class ByteValue : ValueBase<byte> {
    public byte Value() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 20;
    }

    protected override byte ConvertValue(ValueDescriptor source) {
        return unchecked((byte)ToInt64(source));
    }
}

// A signed 16-bit value.
internal sealed class ByteValue2 : ValueBase<short> {
    public short Value() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 22;
    }

    protected override short ConvertValue(ValueDescriptor source) {
        return unchecked((short)ToInt64(source));
    }
}

internal sealed class BooleanValue : ValueBase<bool> {
    public bool Value() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 18;
    }

    protected override bool ConvertValue(ValueDescriptor source) {
        return ToInt64(source) != 0;
    }
}

internal sealed class IntPtrValue : ValueBase<IntPtr> {
    public IntPtr Value() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 21;
    }

    protected override IntPtr ConvertValue(ValueDescriptor source) {
        return new IntPtr(ToInt64(source));
    }
}

internal sealed class NativeIntValue : ValueBase<UIntPtr> {
    public UIntPtr GetNativeValue() {
        return this.value;
    }

    public override int GetTypeCode() {
        return 9;
    }

    protected override UIntPtr ConvertValue(ValueDescriptor source) {
        return new UIntPtr(unchecked((ulong)ToInt64(source)));
    }
}

internal sealed class ObjectValue : ValueBase<object> {
    public object Value() {
        return this.value;
    }

    public override void SetValue(object value) {
        this.value = value;
    }

    public override int GetTypeCode() {
        return 14;
    }

    protected override object ConvertValue(ValueDescriptor source) {
        return source.ToObject();
    }
}

internal sealed class MethodBaseValue : ValueBase<System.Reflection.MethodBase> {
    public void MethodBase(System.Reflection.MethodBase method) {
        this.value = method;
    }

    public override int GetTypeCode() {
        return 2;
    }

    protected override System.Reflection.MethodBase ConvertValue(ValueDescriptor source) {
        return (System.Reflection.MethodBase)source.ToObject();
    }
}

// A reference to a place that holds a value; the interpreter reads and writes through it.
internal abstract class OpaqueValue : ValueDescriptor {
    public override object GetValue() {
        return this;
    }

    public override void SetValue(object value) {
        this.Copy((ValueDescriptor)value);
    }
}

// A reference to a local of the running body, by its index.
internal sealed class ByteArrayValue : OpaqueValue {
    private int index;

    public int GetIndex() {
        return this.index;
    }

    public void SetIndex(int index) {
        this.index = index;
    }

    public override int GetTypeCode() {
        return 4;
    }

    public override ValueDescriptor Copy(ValueDescriptor source) {
        this.ValueType(source.ValueType());
        this.SetIndex(((ByteArrayValue)source).GetIndex());
        return this;
    }

    public override ValueDescriptor Clone() {
        return (ValueDescriptor)this.MemberwiseClone();
    }
}

internal static class ValueFactory {
    // The descriptor for a value of the given type (its default where value is null; the value's own type where type is null).
    public static ValueDescriptor Create(object value, Type type) {
        if (type == null) {
            type = (value == null) ? typeof(object) : value.GetType();
        }
        ValueDescriptor result;
        if (type.IsEnum) {
            result = new EnumValue((Enum)(value ?? Activator.CreateInstance(type)));
            value = null;
        }
        else if (type.IsArray) {
            result = new ArrayValue2();
        }
        else if (type == typeof(IntPtr)) {
            result = new IntPtrValue();
        }
        else if (type == typeof(UIntPtr)) {
            result = new NativeIntValue();
        }
        else {
            switch (Type.GetTypeCode(type)) {
                case TypeCode.Boolean:
                    result = new BooleanValue();
                    break;
                case TypeCode.Char:
                case TypeCode.UInt16:
                    result = new Int64Value();
                    break;
                case TypeCode.SByte:
                    result = new SByteValue();
                    break;
                case TypeCode.Byte:
                    result = new ByteValue();
                    break;
                case TypeCode.Int16:
                    result = new ByteValue2();
                    break;
                case TypeCode.Int32:
                    result = new IntegerValue();
                    break;
                case TypeCode.UInt32:
                    result = new UInt32Value();
                    break;
                case TypeCode.Int64:
                    result = new LongValue();
                    break;
                case TypeCode.UInt64:
                    result = new UnsignedLongValue();
                    break;
                case TypeCode.Single:
                    result = new FloatValue();
                    break;
                case TypeCode.Double:
                    result = new DoubleValue();
                    break;
                default:
                    result = new ObjectValue();
                    break;
            }
        }
        if (value != null) {
            result.SetValue(value);
        }
        result.ValueType(type);
        return result;
    }
}
