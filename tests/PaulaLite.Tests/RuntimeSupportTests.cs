using System;
using Xunit;

public class RuntimeSupportTests
{
    [Fact]
    public void EachResourceStreamIsThere()
    {
        Assert.NotNull(Resources2.GetFirstResourceStream());
        Assert.NotNull(Resources2.GetSecondResourceStream());
        Assert.NotNull(Resources2.GetThirdResourceStream());
    }

    [Fact]
    public void VerifyAnswersFalseForNoSignatureAndRefusesOneWithoutAKey()
    {
        // A null signature gives false rather than throwing.
        Assert.False(SignatureVerifier.Verify(7, null, 1UL));
        Assert.Throws<ArgumentNullException>(() => SignatureVerifier.Verify(7, new byte[] { 1, 2, 3 }, 1UL));
    }

    [Fact]
    public void TheBufferFromCreateKeepsCountsAndClearsItsBytes()
    {
        BufferBase buffer = ProviderFactory.Create();
        byte[] bytes = { 0, 130, 255 };
        for (int i = 0; i < bytes.Length; i++)
            buffer.SetAt(i, ref bytes[i]);

        Assert.Equal(3, buffer.GetCount());
        for (int i = 0; i < bytes.Length; i++)
        {
            byte stored;
            buffer.GetAt(i, out stored);
            Assert.Equal(bytes[i], stored);
        }
        buffer.Clear();
        Assert.Equal(0, buffer.GetCount());
    }
}
