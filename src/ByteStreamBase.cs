using System.IO;

// The source that BinaryDataReader reads: a stream, with its position.
internal class ByteStreamBase {
    private readonly Stream stream;

    public ByteStreamBase(Stream stream) {
        this.stream = stream;
    }

    public bool IsReadable() {
        return this.stream.CanRead;
    }

    public bool CanSeek() {
        return this.stream.CanSeek;
    }

    public long GetOffset() {
        return this.stream.Position;
    }

    public void SetOffset(long position) {
        this.stream.Position = position;
    }

    public long GetLimit() {
        return this.stream.Length;
    }

    public long Seek(long offset, SeekOrigin origin) {
        return this.stream.Seek(offset, origin);
    }

    public int ReadByte() {
        return this.stream.ReadByte();
    }

    public int Read(byte[] buffer, int offset, int count) {
        return this.stream.Read(buffer, offset, count);
    }

    public void Close() {
        this.stream.Close();
    }
}

internal sealed class ByteBufferStream : ByteStreamBase {
    private readonly byte[] buffer;

    public ByteBufferStream(byte[] buffer) : base(new MemoryStream(buffer, false)) {
        this.buffer = buffer;
    }

    public int GetPosition() {
        return (int)this.GetOffset();
    }

    // Moves on by count bytes, or to the end; returns how many.
    public int Skip(int count) {
        int skipped = (int)System.Math.Min(count, this.GetLimit() - this.GetOffset());
        this.SetOffset(this.GetOffset() + skipped);
        return skipped;
    }

    public byte[] GetBuffer() {
        return this.buffer;
    }

    // In BinaryDataReader's byte order for an Int32.
    public int ReadInt32() {
        int position = this.GetPosition();
        if (this.Skip(4) < 4) {
            throw new System.Exception();
        }
        return (((this.buffer[position + 3] << 16)
                    | (this.buffer[position + 1] << 8))
                    | (this.buffer[position] << 24))
                    | this.buffer[position + 2];
    }
}
