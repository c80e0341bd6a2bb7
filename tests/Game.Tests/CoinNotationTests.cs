using Xunit;

public class CoinNotationTests
{
    [Fact]
    public void Placeholder() { }
}
