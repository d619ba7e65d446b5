using System;
using System.IO;
using Xunit;

public class ValueTests
{
    [Fact]
    public void BinaryDataReaderReadsWhatAByteBufferStreamHolds()
    {
        // 300 takes two 7-bit bytes, 0xAC then 0x02.
        byte[] bytes = new BodyWriter().String("Paula Lite").Int7(300).Int32(-123456789).Double(Math.PI).ToArray();
        BinaryDataReader reader = new BinaryDataReader(new ByteBufferStream(bytes));

        Assert.Equal("Paula Lite", reader.ReadString());
        Assert.Equal(300, reader.Read7BitEncodedInt());
        Assert.Equal(-123456789, reader.ReadInt32());
        Assert.Equal(Math.PI, reader.ReadDouble());
        BinaryDataReader other = new BinaryDataReader(new ByteStreamBase(new MemoryStream(new BodyWriter().Int32(-123456789).ToArray())));
        Assert.Equal(-123456789, other.ReadInt32());
    }

    [Fact]
    public void ConvertFromTurnsAValueIntoTheParameterTypeAndToObjectGivesThatType()
    {
        // Narrowing to byte keeps 300 mod 256, which is 44.
        Assert.Equal((byte)44, ValueFactory.Create(null, typeof(byte)).ConvertFrom(ValueFactory.Create(300, typeof(int))).ToObject());
        // Friday's underlying value is 5; the source may be created with a null type.
        Assert.Equal(5, ValueFactory.Create(null, typeof(int)).ConvertFrom(ValueFactory.Create(DayOfWeek.Friday, null)).ToObject());
        int[] array = { 1, 2 };
        Assert.Same(array, ValueFactory.Create(null, typeof(int[])).ConvertFrom(ValueFactory.Create(array, typeof(object))).ToObject());
        Assert.Equal('A', ValueFactory.Create(null, typeof(char)).ConvertFrom(ValueFactory.Create(65, typeof(int))).ToObject());
    }

    [Fact]
    public void ReadStringOfATruncatedStreamAndCopyOfAnUnknownKindThrow()
    {
        // The length prefix says 5 but only two bytes follow.
        BinaryDataReader reader = new BinaryDataReader(new ByteBufferStream(new byte[] { 5, (byte)'a', (byte)'b' }));

        // Assert.Throws wants exactly Exception, so a derived type such as EndOfStreamException
        // would fail this.
        Assert.Throws<Exception>(() => reader.ReadString());
        // A double value cannot be copied into an enum value.
        Assert.Throws<ArgumentOutOfRangeException>(() => new EnumValue(DayOfWeek.Monday).Copy(new DoubleValue()));
    }
}
