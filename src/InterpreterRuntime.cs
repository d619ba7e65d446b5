internal sealed class BinaryDataReader : global::System.IDisposable {
    private ByteStreamBase stream;
    private byte[] buffer;
    private global::System.Text.Decoder decoder;
    private byte[] charBytes;
    private char[] singleChar;
    private char[] charBuffer;
    private int maxCharsSize;
    private bool is2BytesPerChar;
    private bool isMemoryStream;
    private byte[] decimalBuffer;
    private global::System.IO.MemoryStream memoryStream;
    private global::System.IO.BinaryReader binaryReader;

    public BinaryDataReader(ByteStreamBase input) : 
            this(input, new global::System.Text.UTF8Encoding()) {
    }

    private BinaryDataReader(ByteStreamBase input, global::System.Text.Encoding encoding) {
        if ((input == null)) {
            throw new global::System.ArgumentNullException();
        }
        if ((encoding == null)) {
            throw new global::System.ArgumentNullException();
        }
        if (!input.IsReadable()) {
            throw new global::System.ArgumentException();
        }
        this.stream = input;
        this.decoder = encoding.GetDecoder();
        this.maxCharsSize = encoding.GetMaxCharCount(128);
        int min = encoding.GetMaxByteCount(1);
        if ((min < 16)) {
            min = 16;
        }
        this.buffer = new byte[min];
        this.charBuffer = null;
        this.charBytes = null;
        this.is2BytesPerChar = (encoding is global::System.Text.UnicodeEncoding);
        this.isMemoryStream = (this.stream is ByteBufferStream);
    }

    public ByteStreamBase GetSource() {
        return this.stream;
    }

    public void Close() {
        this.Dispose(true);
    }

    private void Dispose(bool disposing) {
        if (disposing) {
            ByteStreamBase source = this.stream;
            this.stream = null;
            if ((source != null)) {
                source.Close();
            }
        }
        this.stream = null;
        this.buffer = null;
        this.decoder = null;
        this.charBytes = null;
        this.singleChar = null;
        this.charBuffer = null;
    }

    void global::System.IDisposable.Dispose() {
        this.Dispose(true);
    }

    public int PeekCharCode() {
        this.EnsureNotClosed();
        if (!this.stream.CanSeek()) {
            return -1;
        }
        long origPos = this.stream.GetOffset();
        int result = this.ReadCharCode();
        this.stream.SetOffset(origPos);
        return result;
    }

    public int ReadCharCode() {
        this.EnsureNotClosed();
        return this.InternalReadOneChar();
    }

    public bool ReadBoolean() {
        this.FillBuffer(1);
        return (this.buffer[0] != 0);
    }

    public byte ReadByte() {
        this.EnsureNotClosed();
        int result = this.stream.ReadByte();
        if ((result == -1)) {
            throw new global::System.Exception();
        }
        return unchecked(((byte)(result)));
    }

    public sbyte ReadSByte() {
        this.FillBuffer(1);
        return unchecked(((sbyte)(this.buffer[0])));
    }

    public char ReadChar() {
        int value = this.ReadCharCode();
        if ((value == -1)) {
            throw new global::System.Exception();
        }
        return unchecked(((char)(value)));
    }

    private static decimal GetDecimal(int lo, int mid, int hi, int flags) {
        bool isNegative = ((flags & int.MinValue) != 0);
        byte scale = unchecked(((byte)((flags >> 16))));
        return new decimal(lo, mid, hi, isNegative, scale);
    }

    internal static decimal DecimalFromBytes(byte[] bytes) {
        int lo = ((((bytes[0])
                    | (bytes[1] << 8))
                    | (bytes[2] << 16))
                    | (bytes[3] << 24));
        int mid = ((((bytes[4])
                    | (bytes[5] << 8))
                    | (bytes[6] << 16))
                    | (bytes[7] << 24));
        int hi = ((((bytes[8])
                    | (bytes[9] << 8))
                    | (bytes[10] << 16))
                    | (bytes[11] << 24));
        int flags = ((((bytes[12])
                    | (bytes[13] << 8))
                    | (bytes[14] << 16))
                    | (bytes[15] << 24));
        return GetDecimal(lo, mid, hi, flags);
    }

    public string ReadString() {
        int stringLength;
        int currPos = 0;
        this.EnsureNotClosed();
        stringLength = this.Read7BitEncodedInt();
        if ((stringLength < 0)) {
            throw new global::System.IO.IOException();
        }
        if ((stringLength == 0)) {
            return string.Empty;
        }
        if ((this.charBytes == null)) {
            this.charBytes = new byte[128];
        }
        if ((this.charBuffer == null)) {
            this.charBuffer = new char[this.maxCharsSize];
        }
        global::System.Text.StringBuilder sb = null;
        do {
            int bytesRead;
            int charsRead;
            int readLength = (((stringLength - currPos) 
                        > 128) 
                        ? 128 : (stringLength - currPos));
            bytesRead = this.stream.Read(this.charBytes, 0, readLength);
            if ((bytesRead == 0)) {
                throw new global::System.Exception();
            }
            charsRead = this.decoder.GetChars(this.charBytes, 0, bytesRead, this.charBuffer, 0);
            if (((currPos == 0) 
                        && (bytesRead == stringLength))) {
                return new string(this.charBuffer, 0, charsRead);
            }
            if ((sb == null)) {
                sb = new global::System.Text.StringBuilder(stringLength);
            }
            sb.Append(this.charBuffer, 0, charsRead);
            currPos = (currPos + bytesRead);
        }
        while ((currPos < stringLength));
        return sb.ToString();
    }

    public int ReadChars(char[] buffer, int index, int count) {
        if ((buffer == null)) {
            throw new global::System.ArgumentNullException(StringResolver.Lookup(233186016), StringResolver.Lookup(233185823));
        }
        if ((index < 0)) {
            throw new global::System.ArgumentOutOfRangeException();
        }
        if ((count < 0)) {
            throw new global::System.ArgumentOutOfRangeException();
        }
        if (((buffer.Length - index) 
                    < count)) {
            throw new global::System.ArgumentException();
        }
        this.EnsureNotClosed();
        return this.InternalReadChars(buffer, index, count);
    }

    private int InternalReadChars(char[] buffer, int index, int count) {
        int charsRead = 0;
        int numBytes = 0;
        int totalCharsToRead = count;
        if ((this.charBytes == null)) {
            this.charBytes = new byte[128];
        }
        while ((totalCharsToRead > 0)) {
            numBytes = totalCharsToRead;
            if (this.is2BytesPerChar) {
                numBytes = (numBytes << 1);
            }
            if ((numBytes > 128)) {
                numBytes = 128;
            }
            if (this.isMemoryStream) {
                ByteBufferStream bufferStream = ((ByteBufferStream)(this.stream));
                int position = bufferStream.GetPosition();
                numBytes = bufferStream.Skip(numBytes);
                if ((numBytes == 0)) {
                    return (count - totalCharsToRead);
                }
                charsRead = this.decoder.GetChars(bufferStream.GetBuffer(), position, numBytes, buffer, index);
            }
            else {
                numBytes = this.stream.Read(this.charBytes, 0, numBytes);
                if ((numBytes == 0)) {
                    return (count - totalCharsToRead);
                }
                charsRead = this.decoder.GetChars(this.charBytes, 0, numBytes, buffer, index);
            }
            totalCharsToRead = (totalCharsToRead - charsRead);
            index = (index + charsRead);
        }
        return count;
    }

    private int InternalReadOneChar() {
        int charsRead = 0;
        int byteCount = 0;
        long charPos = 0;
        if (this.stream.CanSeek()) {
            charPos = this.stream.GetOffset();
        }
        if ((this.charBytes == null)) {
            this.charBytes = new byte[128];
        }
        if ((this.singleChar == null)) {
            this.singleChar = new char[1];
        }
        do {
            byteCount = (this.is2BytesPerChar ? 2 : 1);
            int b = this.stream.ReadByte();
            this.charBytes[0] = unchecked(((byte)(b)));
            if ((b == -1)) {
                byteCount = 0;
            }
            if ((byteCount == 2)) {
                b = this.stream.ReadByte();
                this.charBytes[1] = unchecked(((byte)(b)));
                if ((b == -1)) {
                    byteCount = 1;
                }
            }
            if ((byteCount == 0)) {
                return -1;
            }
            try {
                charsRead = this.decoder.GetChars(this.charBytes, 0, byteCount, this.singleChar, 0);
            }
            catch {
                if (this.stream.CanSeek()) {
                    this.stream.Seek((charPos - this.stream.GetOffset()), global::System.IO.SeekOrigin.Current);
                }
                throw;
            }
        }
        while ((charsRead == 0));
        return this.singleChar[0];
    }

    public char[] ReadCharArray(int count) {
        this.EnsureNotClosed();
        if ((count < 0)) {
            throw new global::System.ArgumentOutOfRangeException();
        }
        char[] chars = new char[count];
        int charsRead = this.InternalReadChars(chars, 0, count);
        // Emulate Decoder's behvaior
        if ((charsRead != count)) {
            char[] min = new char[charsRead];
            global::System.Buffer.BlockCopy(chars, 0, min, 0, (2 * charsRead));
            chars = min;
        }
        return chars;
    }

    public int ReadBytesInto(byte[] buffer, int index, int count) {
        if ((buffer == null)) {
            throw new global::System.ArgumentNullException();
        }
        if ((index < 0)) {
            throw new global::System.ArgumentOutOfRangeException();
        }
        if ((count < 0)) {
            throw new global::System.ArgumentOutOfRangeException();
        }
        if (((buffer.Length - index) 
                    < count)) {
            throw new global::System.ArgumentException();
        }
        this.EnsureNotClosed();
        return this.stream.Read(buffer, index, count);
    }

    private void EnsureNotClosed() {
        if ((this.stream == null)) {
            throw new global::System.Exception();
        }
    }

    public byte[] ReadBytes(int count) {
        if ((count < 0)) {
            throw new global::System.ArgumentOutOfRangeException();
        }
        this.EnsureNotClosed();
        byte[] result = new byte[count];
        int numRead = 0;
        do {
            int n = this.stream.Read(result, numRead, count);
            if ((n == 0)) {
                break;
            }
            numRead = (numRead + n);
            count = (count - n);
        }
        while ((count > 0));
        if ((numRead != result.Length)) {
            byte[] min = new byte[numRead];
            global::System.Buffer.BlockCopy(result, 0, min, 0, numRead);
            result = min;
        }
        return result;
    }

    private void FillBuffer(int numBytes) {
        this.EnsureNotClosed();
        int bytesRead = 0;
        int n = 0;
        if ((numBytes == 1)) {
            n = this.stream.ReadByte();
            if ((n == -1)) {
                throw new global::System.Exception();
            }
            this.buffer[0] = unchecked(((byte)(n)));
            return;
        }
        do {
            n = this.stream.Read(this.buffer, bytesRead, (numBytes - bytesRead));
            if ((n == 0)) {
                throw new global::System.Exception();
            }
            bytesRead = (bytesRead + n);
        }
        while ((bytesRead < numBytes));
    }

    internal int Read7BitEncodedInt() {
        int result = 0;
        int shift = 0;
        byte byteReadJustNow;
        do {
            if ((shift == 35))
                throw new global::System.FormatException();
            byteReadJustNow = this.ReadByte();
            result = (result | ((byteReadJustNow & 127) << shift));
            shift = (shift + 7);
        }
        while ((0 != (byteReadJustNow & 128)));
        return result;
    }

    public int ReadInt32() {
        if (this.isMemoryStream) {
            return ((ByteBufferStream)(this.stream)).ReadInt32();
        }
        this.FillBuffer(4);
        return ((((this.buffer[3] << 16)
                    | (this.buffer[1] << 8))
                    | (this.buffer[0] << 24))
                    | this.buffer[2]);
    }

    public uint ReadUInt32() {
        this.FillBuffer(4);
        return ((((((uint)(this.buffer[3])) 
                    << 8) 
                    | (((uint)(this.buffer[2])) 
                        << 24)) 
                    | (((uint)(this.buffer[0])) 
                        << 16)) 
                    | ((uint)(this.buffer[1])));
    }

    public long ReadInt64() {
        this.FillBuffer(8);
        byte[] data = this.buffer;
        return (unchecked(((uint)(((((data[4] << 8) | (data[3] << 24)) | data[6]) | (data[1] << 16)))))
                    | (((long)(((((data[0] << 24) | data[2]) | (data[7] << 16)) | (data[5] << 8)))) << 32));
    }

    public ulong ReadUInt64() {
        this.FillBuffer(8);
        byte[] data = this.buffer;
        return (unchecked(((uint)(((((data[4] << 8) | (data[7] << 24)) | (data[6] << 16)) | data[2]))))
                    | (unchecked(((ulong)(((((data[0] << 16) | (data[5] << 24)) | (data[1] << 8)) | data[3])))) << 32));
    }

    public short ReadInt16() {
        this.FillBuffer(2);
        byte[] data = this.buffer;
        return unchecked(((short)(((data[1] << 8) 
                        | data[0]))));
    }

    public ushort ReadUInt16() {
        this.FillBuffer(2);
        byte[] data = this.buffer;
        return unchecked(((ushort)(((data[1] << 8) 
                        | data[0]))));
    }

    private byte[] GetBuffer() {
        byte[] result = this.decimalBuffer;
        if ((result == null)) {
            this.decimalBuffer = result = new byte[16];
        }
        return result;
    }

    public float ReadSingle() {
        this.FillBuffer(4);
        byte[] data = this.buffer;
        byte[] ordered = this.GetBuffer();
        ordered[0] = data[2];
        ordered[1] = data[1];
        ordered[2] = data[3];
        ordered[3] = data[0];
        return this.GetBinaryReader(ordered).ReadSingle();
    }

    public double ReadDouble() {
        this.FillBuffer(8);
        byte[] data = this.buffer;
        byte[] ordered = this.GetBuffer();
        ordered[5] = data[2];
        ordered[6] = data[7];
        ordered[1] = data[4];
        ordered[0] = data[5];
        ordered[2] = data[3];
        ordered[7] = data[1];
        ordered[3] = data[6];
        ordered[4] = data[0];
        return this.GetBinaryReader(ordered).ReadDouble();
    }

    public decimal ReadDecimal() {
        this.FillBuffer(16);
        byte[] data = this.buffer;
        byte[] ordered = this.GetBuffer();
        ordered[15] = data[13];
        ordered[0] = data[2];
        ordered[5] = data[3];
        ordered[1] = data[12];
        ordered[6] = data[8];
        ordered[8] = data[0];
        ordered[9] = data[7];
        ordered[13] = data[1];
        ordered[7] = data[9];
        ordered[14] = data[5];
        ordered[4] = data[6];
        ordered[12] = data[4];
        ordered[2] = data[15];
        ordered[11] = data[10];
        ordered[3] = data[14];
        ordered[10] = data[11];
        return DecimalFromBytes(ordered);
    }

    private global::System.IO.BinaryReader GetBinaryReader(byte[] input) {
        global::System.IO.MemoryStream mStream = this.memoryStream;
        global::System.IO.BinaryReader curBinaryReader = this.binaryReader;
        if ((mStream == null)) {
            this.memoryStream = mStream = new global::System.IO.MemoryStream(8);
            this.binaryReader = curBinaryReader = new global::System.IO.BinaryReader(mStream);
        }
        else {
            curBinaryReader.BaseStream.Position = 0;
        }
        mStream.Write(input, 0, input.Length);
        mStream.Position = 0;
        return curBinaryReader;
    }
}

internal sealed class ArrayValue2 : ValueDescriptor {
    private global::System.Array arrayValue;

    public ArrayValue2() {
    }

    public global::System.Array GetArray() {
        return this.arrayValue;
    }

    public void SetArray(global::System.Array value) {
        this.arrayValue = value;
    }

    public override object GetValue() {
        return this.GetArray();
    }

    public override void SetValue(object value) {
        this.SetArray(((global::System.Array)(value)));
    }

    public override ValueDescriptor Clone() {
        ArrayValue2 result = new ArrayValue2();
        result.SetArray(this.arrayValue);
        result.ValueType(this.ValueType());
        return result;
    }

    public override int GetTypeCode() {
        return 6;
    }

    public override ValueDescriptor Copy(ValueDescriptor source) {
        this.ValueType(source.ValueType());
        switch (source.GetTypeCode()) {
                case 6:
                    this.SetArray(((ArrayValue2)(source)).GetArray());
                    break;
                case 14:
                    this.SetArray(((global::System.Array)(((ObjectValue)(source)).Value())));
                    break;
                default:
                    throw new global::System.ArgumentOutOfRangeException();
        }
        return this;
    }
}

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode()]
internal sealed class Resources2 {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources2() {
    }

    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if ((resourceMan == null)) {
            resourceMan = new global::System.Resources.ResourceManager(StringResolver.Lookup(233188720), typeof(Resources2).Assembly);
        }
        return resourceMan;
    }

    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
        return resourceCulture;
    }

    internal static void SetResourceCulture(global::System.Globalization.CultureInfo culture) {
        resourceCulture = culture;
    }

    internal static global::System.IO.UnmanagedMemoryStream GetFirstResourceStream() {
        return GetResourceManager().GetStream(StringResolver.Lookup(233188719), resourceCulture);
    }

    internal static global::System.IO.UnmanagedMemoryStream GetSecondResourceStream() {
        return GetResourceManager().GetStream(StringResolver.Lookup(233190045), resourceCulture);
    }

    internal static global::System.IO.UnmanagedMemoryStream GetThirdResourceStream() {
        return GetResourceManager().GetStream(StringResolver.Lookup(233190018), resourceCulture);
    }
}

internal sealed class EnumValue : ValueDescriptor {
    private global::System.Enum enumValue;

    public EnumValue(global::System.Enum v) {
        this.enumValue = (v ?? ((global::System.Enum)(Placeholder.Value)));
    }

    public global::System.Enum GetEnum() {
        return this.enumValue;
    }

    public void SetEnum(global::System.Enum value) {
        if ((value == null)) {
            throw new global::System.ArgumentException();
        }
        this.enumValue = value;
    }

    public override object GetValue() {
        return this.GetEnum();
    }

    public override void SetValue(object value) {
        this.SetEnum(((global::System.Enum)(global::System.Enum.Parse(this.GetEnum().GetType(), value.ToString()))));
    }

    public override int GetTypeCode() {
        return 16;
    }

    public override ValueDescriptor Copy(ValueDescriptor source) {
        this.ValueType(source.ValueType());
        int typeCode = source.GetTypeCode();
        switch (typeCode) {
                case 16:
                    global::System.Type enumType = this.enumValue.GetType();
                    global::System.Enum temp = ((EnumValue)(source)).GetEnum();
                    if ((temp.GetType() == enumType)) {
                        this.SetEnum(temp);
                    }
                    else {
                        this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(enumType, temp))));
                    }
                    break;
                case 22:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((ByteValue2)(source)).Value()))));
                    break;
                case 17:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((IntegerValue)(source)).GetValue()))));
                    break;
                case 23:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((LongValue)(source)).Value()))));
                    break;
                case 7:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((Int64Value)(source)).GetValue()))));
                    break;
                case 5:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((UInt32Value)(source)).GetValue()))));
                    break;
                case 13:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((UnsignedLongValue)(source)).GetValue()))));
                    break;
                case 3:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((SByteValue)(source)).GetSByte()))));
                    break;
                case 20:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((ByteValue)(source)).Value()))));
                    break;
                case 14:
                    this.SetEnum(((global::System.Enum)(global::System.Enum.ToObject(this.enumValue.GetType(), ((ObjectValue)(source)).Value()))));
                    break;
                default:
                    throw new global::System.ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueDescriptor Clone() {
        EnumValue result = new EnumValue(this.enumValue);
        result.ValueType(this.ValueType());
        return result;
    }

    private enum Placeholder : int {
        Value = 0,
    }
}

internal static partial class SignatureVerifier {
    private static CipherTransform transform;

    private static bool initialized;

    private static readonly BigInteger exponent = BigInteger.hm(65537UL);

    private static readonly byte[] publicKey = GetPublicKey();

    private static readonly object syncRoot = new object();

    private static void EnsureInitialized() {
        if (initialized) {
            return;
        }
        lock (syncRoot) {
            if (initialized) {
                return;
            }
            BigInteger modulus = new BigInteger(1, publicKey);
            CipherSetup parameters = new CipherSetup(false, modulus, exponent);
            transform = new CipherTransform(true, parameters);
            initialized = true;
        }
    }

    private static byte[] GetPublicKey() {
        return null;
    }

    public static bool Verify(int a, byte[] b, ulong c) {
        return VerifyObject(((object)(a)), b, c);
    }

    public static bool Verify(long a, byte[] b, ulong c) {
        return VerifyObject(((object)(a)), b, c);
    }

    public static bool Verify(byte[] a, int b, ulong c) {
        return VerifyObject(((object)(b)), a, c);
    }

    public static bool Verify(byte[] a, long b, ulong c) {
        return VerifyObject(((object)(b)), a, c);
    }

    private static bool VerifyObject(object a, byte[] b, ulong c) {
        if ((b == null)) {
            return false;
        }
        if ((a == null)) {
            return false;
        }
        EnsureInitialized();
        byte[] v = RsaTransform.lw(a, c, ((CipherBase)(transform)));
        return AreEqual(b, v);
    }

    private static bool AreEqual(byte[] array1, byte[] array2) {
        if ((array1.Length != array2.Length)) {
            return false;
        }
        for (int i = 0; (i < array1.Length); i = (i + 1)) {
            if ((array1[i] != array2[i])) {
                return false;
            }
        }
        return true;
    }

    private static byte[] GetBytes(object val) {
        if ((val != null)) {
            if ((val is int)) {
                return GetBytes(((int)(val)));
            }
            if ((val is uint)) {
                return GetBytes(((uint)(val)));
            }
            if ((val is long)) {
                return GetBytes(((long)(val)));
            }
            if ((val is ulong)) {
                return GetBytes(((ulong)(val)));
            }
        }
        throw new global::System.InvalidOperationException();
    }

    private static byte[] GetBytes(int num) {
        return new byte[] {
                ((byte)(num)),
                unchecked(((byte)((num >> 8)))),
                unchecked(((byte)((num >> 16)))),
                unchecked(((byte)((num >> 24))))};
    }

    private static byte[] GetBytes(uint num) {
        return new byte[] {
                ((byte)(num)),
                unchecked(((byte)((num >> 8)))),
                unchecked(((byte)((num >> 16)))),
                unchecked(((byte)((num >> 24))))};
    }

    private static byte[] GetBytes(long num) {
        return new byte[] {
                ((byte)(num)),
                unchecked(((byte)((num >> 8)))),
                unchecked(((byte)((num >> 16)))),
                unchecked(((byte)((num >> 24)))),
                unchecked(((byte)((num >> 32)))),
                unchecked(((byte)((num >> 40)))),
                unchecked(((byte)((num >> 48)))),
                unchecked(((byte)((num >> 56))))};
    }

    private static byte[] GetBytes(ulong num) {
        return new byte[] {
                ((byte)(num)),
                unchecked(((byte)((num >> 8)))),
                unchecked(((byte)((num >> 16)))),
                unchecked(((byte)((num >> 24)))),
                unchecked(((byte)((num >> 32)))),
                unchecked(((byte)((num >> 40)))),
                unchecked(((byte)((num >> 48)))),
                unchecked(((byte)((num >> 56))))};
    }
}

internal sealed class SByteValue : ValueDescriptor {
    private sbyte sbyteValue;

    public SByteValue() {
    }

    public sbyte GetSByte() {
        return this.sbyteValue;
    }

    public void SetSByte(sbyte value) {
        this.sbyteValue = value;
    }

    public override object GetValue() {
        return this.GetSByte();
    }

    public override void SetValue(object value) {
        if ((value is byte)) {
            this.SetSByte(unchecked(((sbyte)(((byte)(value))))));
            return;
        }
        if ((value is short)) {
            this.SetSByte(unchecked(((sbyte)(((short)(value))))));
            return;
        }
        if ((value is int)) {
            this.SetSByte(unchecked(((sbyte)(((int)(value))))));
            return;
        }
        if ((value is long)) {
            this.SetSByte(unchecked(((sbyte)(((long)(value))))));
            return;
        }
        if ((value is ushort)) {
            this.SetSByte(unchecked(((sbyte)(((ushort)(value))))));
            return;
        }
        if ((value is uint)) {
            this.SetSByte(unchecked(((sbyte)(((uint)(value))))));
            return;
        }
        if ((value is ulong)) {
            this.SetSByte(unchecked(((sbyte)(((ulong)(value))))));
            return;
        }
        if ((value is float)) {
            this.SetSByte(unchecked(((sbyte)(((float)(value))))));
            return;
        }
        if ((value is double)) {
            this.SetSByte(unchecked(((sbyte)(((double)(value))))));
            return;
        }
        this.SetSByte(global::System.Convert.ToSByte(value));
    }

    public override ValueDescriptor Clone() {
        SByteValue result = new SByteValue();
        result.SetSByte(this.sbyteValue);
        result.ValueType(this.ValueType());
        return result;
    }

    public override int GetTypeCode() {
        return 3;
    }

    public override ValueDescriptor Copy(ValueDescriptor source) {
        this.ValueType(source.ValueType());
        switch (source.GetTypeCode()) {
                case 18:
                    this.SetSByte(global::System.Convert.ToSByte(((BooleanValue)(source)).Value()));
                    break;
                case 3:
                    this.SetSByte(((SByteValue)(source)).GetSByte());
                    break;
                case 16:
                    this.SetSByte(global::System.Convert.ToSByte(((EnumValue)(source)).GetEnum()));
                    break;
                case 20:
                    this.SetSByte(unchecked(((sbyte)(((ByteValue)(source)).Value()))));
                    break;
                case 22:
                    this.SetSByte(unchecked(((sbyte)(((ByteValue2)(source)).Value()))));
                    break;
                case 17:
                    this.SetSByte(unchecked(((sbyte)(((IntegerValue)(source)).GetValue()))));
                    break;
                case 7:
                    this.SetSByte(unchecked(((sbyte)(((Int64Value)(source)).GetValue()))));
                    break;
                case 5:
                    this.SetSByte(unchecked(((sbyte)(((UInt32Value)(source)).GetValue()))));
                    break;
                case 23:
                    this.SetSByte(unchecked(((sbyte)(((LongValue)(source)).Value()))));
                    break;
                case 13:
                    this.SetSByte(unchecked(((sbyte)(((UnsignedLongValue)(source)).GetValue()))));
                    break;
                case 14:
                    this.SetSByte(global::System.Convert.ToSByte(((ObjectValue)(source)).Value()));
                    break;
                case 21:
                    this.SetSByte(unchecked(((sbyte)(((int)(((IntPtrValue)(source)).Value()))))));
                    break;
                case 0:
                    this.SetSByte(unchecked(((sbyte)(((FloatValue)(source)).Value()))));
                    break;
                case 1:
                    this.SetSByte(unchecked(((sbyte)(((DoubleValue)(source)).GetValue()))));
                    break;
                default:
                    throw new global::System.ArgumentOutOfRangeException();
        }
        return this;
    }
}

internal static class ProviderFactory {
    public static BufferBase Create() {
        return (TryCreateSecureBuffer() ?? new ByteBuffer());
    }

    private static BufferBase TryCreateSecureBuffer() {
        try {
            SecureCharBuffer buffer = new SecureCharBuffer();
            if (!VerifyBuffer(buffer)) {
                buffer.Dispose();
                return null;
            }
            return buffer;
        }
        catch (global::System.Exception ex) when (!IsThreadStopException(ex)) {
            return null;
        }
    }

    private static bool IsThreadStopException(global::System.Exception ex) {
        return ((ex is global::System.Threading.ThreadAbortException) || (ex is global::System.Threading.ThreadInterruptedException));
    }

    private static bool VerifyBuffer(BufferBase data) {
        byte[] array = new byte[] {
                0,
                130,
                255};
        for (int i = 0; (i < array.Length); i = (i + 1)) {
            byte value = array[i];
            data.SetAt(i, ref value);
        }
        if ((data.GetCount() != array.Length)) {
            return false;
        }
        for (int i = 0; (i < array.Length); i = (i + 1)) {
            byte stored;
            data.GetAt(i, out stored);
            if ((stored != array[i])) {
                return false;
            }
        }
        data.Clear();
        if ((data.GetCount() != 0)) {
            return false;
        }
        return true;
    }
}

internal sealed class FieldReference : OpaqueValue {
    private object instance;

    private global::System.Reflection.FieldInfo field;

    private OpaqueValue parent;

    public FieldReference(global::System.Reflection.FieldInfo field, object instance) {
        this.SetField(field);
        this.SetInstance(instance);
    }

    public FieldReference(global::System.Reflection.FieldInfo field, object instance, OpaqueValue parent) : 
            this(field, instance) {
        this.SetParent(parent);
    }

    private FieldReference() {
    }

    public object GetInstance() {
        return this.instance;
    }

    private void SetInstance(object value) {
        this.instance = value;
    }

    public global::System.Reflection.FieldInfo GetField() {
        return this.field;
    }

    private void SetField(global::System.Reflection.FieldInfo value) {
        this.field = value;
    }

    public OpaqueValue GetParent() {
        return this.parent;
    }

    private void SetParent(OpaqueValue value) {
        this.parent = value;
    }

    public override int GetTypeCode() {
        return 15;
    }

    public override ValueDescriptor Copy(ValueDescriptor source) {
        this.ValueType(source.ValueType());
        int typeCode = source.GetTypeCode();
        if ((typeCode == 15)) {
            FieldReference other = ((FieldReference)(source));
            this.SetInstance(other.GetInstance());
            this.SetField(other.GetField());
        }
        else {
            throw new global::System.ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueDescriptor Clone() {
        FieldReference result = new FieldReference();
        result.SetInstance(this.GetInstance());
        result.SetField(this.GetField());
        result.SetParent(this.GetParent());
        result.ValueType(this.ValueType());
        return result;
    }
}
