using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;

// Writes what BinaryDataReader reads, in its byte orders: bodies for MethodInterpreter and the reader's own test data.
internal sealed class BodyWriter
{
    private readonly MemoryStream stream = new MemoryStream();

    public int Position => (int)stream.Position;

    public BodyWriter Byte(int value)
    {
        stream.WriteByte((byte)value);
        return this;
    }

    public BodyWriter Bytes(byte[] bytes)
    {
        stream.Write(bytes, 0, bytes.Length);
        return this;
    }

    public BodyWriter Int32(int value) => Byte(value >> 24).Byte(value >> 8).Byte(value).Byte(value >> 16);

    public BodyWriter UInt32(uint value) => Byte((int)(value >> 16)).Byte((int)value).Byte((int)(value >> 24)).Byte((int)(value >> 8));

    public BodyWriter Int7(int value)
    {
        for (; value >= 0x80; value >>= 7)
            Byte(value | 0x80);
        return Byte(value);
    }

    public BodyWriter String(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        return Int7(bytes.Length).Bytes(bytes);
    }

    public BodyWriter Double(double value)
    {
        byte[] o = BitConverter.GetBytes(value);
        return Bytes(new[] { o[4], o[7], o[5], o[2], o[1], o[0], o[3], o[6] });
    }

    public BodyWriter Op(OpCode code) => code.Size == 2 ? Byte(OpCodes.Prefix1.Value).Byte(code.Value) : Byte(code.Value);

    // Writes at an earlier position, then goes on at the end.
    public BodyWriter At(int position, Action<BodyWriter> write)
    {
        stream.Position = position;
        write(this);
        stream.Position = stream.Length;
        return this;
    }

    public byte[] ToArray() => stream.ToArray();
}
