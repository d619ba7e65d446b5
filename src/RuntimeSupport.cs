using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

internal static class StringResolver {
    private static readonly Dictionary<int, string> strings = new Dictionary<int, string> {
        { 233186016, "buffer" },
        { 233185823, "Buffer cannot be null." },
        { 233187176, ".ctor" },
        { 233187172, "Member {0}.{1} was not found." },
        { 233186628, "This opcode is not supported." },
        { 233188720, "PaulaLite.Properties.Resources" },
        { 233188719, "FirstResource" },
        { 233190045, "SecondResource" },
        { 233190018, "ThirdResource" },
    };

    public static string Lookup(int id) {
        return strings[id];
    }
}

internal static partial class SignatureVerifier {
    private static class RsaTransform {
        // The value's bytes, then c's, through the transform.
        public static byte[] lw(object value, ulong c, CipherBase transform) {
            return transform.Process(GetBytes(value).Concat(GetBytes(c)).ToArray());
        }
    }
}

// A signed integer from a sign and a big-endian magnitude; System.Numerics.BigInteger does the arithmetic.
internal sealed class BigInteger {
    private readonly System.Numerics.BigInteger value;

    private BigInteger(System.Numerics.BigInteger value) {
        this.value = value;
    }

    public BigInteger(int sign, byte[] magnitude) : this(sign * FromBigEndian(magnitude)) {
    }

    public static BigInteger hm(ulong value) {
        return new BigInteger(new System.Numerics.BigInteger(value));
    }

    public System.Numerics.BigInteger Value() {
        return this.value;
    }

    internal static System.Numerics.BigInteger FromBigEndian(byte[] magnitude) {
        return new System.Numerics.BigInteger(magnitude.Reverse().Concat(new byte[1]).ToArray());
    }
}

internal sealed class CipherSetup {
    private readonly BigInteger modulus;
    private readonly BigInteger exponent;

    public CipherSetup(bool isPrivate, BigInteger modulus, BigInteger exponent) {
        this.modulus = modulus;
        this.exponent = exponent;
    }

    public BigInteger Modulus() {
        return this.modulus;
    }

    public BigInteger Exponent() {
        return this.exponent;
    }
}

internal abstract class CipherBase {
    public abstract byte[] Process(byte[] data);
}

// RSA: the data, as a big-endian number, raised to the exponent modulo the modulus.
internal sealed class CipherTransform : CipherBase {
    private readonly CipherSetup setup;

    public CipherTransform(bool forEncryption, CipherSetup setup) {
        this.setup = setup;
    }

    public override byte[] Process(byte[] data) {
        System.Numerics.BigInteger result = System.Numerics.BigInteger.ModPow(BigInteger.FromBigEndian(data), this.setup.Exponent().Value(), this.setup.Modulus().Value());
        byte[] bytes = result.ToByteArray();
        int length = ((bytes.Length > 1) && (bytes[bytes.Length - 1] == 0)) ? (bytes.Length - 1) : bytes.Length;
        return bytes.Take(length).Reverse().ToArray();
    }
}

// Bytes that SetAt adds at the end, read back by index.
internal abstract class BufferBase {
    public abstract void SetAt(int index, ref byte value);

    public abstract void GetAt(int index, out byte value);

    public abstract int GetCount();

    public abstract void Clear();
}

internal sealed class ByteBuffer : BufferBase {
    private readonly List<byte> bytes = new List<byte>();

    public override void SetAt(int index, ref byte value) {
        this.bytes.Add(value);
    }

    public override void GetAt(int index, out byte value) {
        value = this.bytes[index];
    }

    public override int GetCount() {
        return this.bytes.Count;
    }

    public override void Clear() {
        this.bytes.Clear();
    }
}

// The bytes kept as the chars of a SecureString.
internal sealed class SecureCharBuffer : BufferBase, IDisposable {
    private readonly SecureString chars = new SecureString();

    public override void SetAt(int index, ref byte value) {
        this.chars.AppendChar((char)value);
    }

    public override void GetAt(int index, out byte value) {
        IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(this.chars);
        try {
            value = (byte)Marshal.ReadInt16(text, index * 2);
        }
        finally {
            Marshal.ZeroFreeGlobalAllocUnicode(text);
        }
    }

    public override int GetCount() {
        return this.chars.Length;
    }

    public override void Clear() {
        this.chars.Clear();
    }

    public void Dispose() {
        this.chars.Dispose();
    }
}
