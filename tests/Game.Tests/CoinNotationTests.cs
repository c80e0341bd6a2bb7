/*
 * Pins B2_CoinNotation's digit-string arithmetic and its letter notation with fixed inputs and
 * expected strings. No fact touches shared state.
 */
using Xunit;

// Job 17: coin totals as digit strings and their "10.00a" notation (B2_CoinNotation).
public class CoinNotationTests
{
    [Fact]
    public void ShopTotalAddsSpendsAndShowsInNotation()
    {
        // UI_Shop adds the run's coins to the holding coins, then shows the total.
        string holding = B2_CoinNotation.PlusNumString(B2_CoinNotation.PlusNumString("9000", "999"), "1");
        Assert.Equal("10000", holding);
        // From five digits on, a value is shown in thousands with a letter: 10000 becomes 10.00
        // with suffix a.
        Assert.Equal("10.00a", B2_CoinNotation.ConvetNotationChange(holding));
        // Buying checks the sign of holding minus cost.
        Assert.Equal("9500", B2_CoinNotation.MinusNumString(holding, "500"));
        // A cost one above the holding gives -1, so a negative result marks a buy the player
        // cannot afford.
        Assert.Equal("-1", B2_CoinNotation.MinusNumString(holding, "10001"));
    }

    [Fact]
    public void NotationCiphersLettersAndCap()
    {
        // null shows as "0", and values under five digits pass through unchanged.
        Assert.Equal("0", B2_CoinNotation.ConvetNotationChange(null));
        Assert.Equal("9999", B2_CoinNotation.ConvetNotationChange("9999"));
        // The two decimals are cut, not rounded: 123456 is 123.456 thousands but shows 123.45a.
        // Each further three digits moves to the next letter, as 1234567 showing 1.23b proves.
        Assert.Equal("123.45a", B2_CoinNotation.ConvetNotationChange("123456"));
        Assert.Equal("1.23b", B2_CoinNotation.ConvetNotationChange("1234567"));
        // An 82-digit value goes past the single letters to the double suffix aa, and a 2110-digit
        // value still shows with zz.
        Assert.Equal("1.00aa", B2_CoinNotation.ConvetNotationChange("1" + new string('0', 81)));
        Assert.Equal("1.22zz", B2_CoinNotation.ConvetNotationChange("1" + new string('2', 2109)));
    }

    [Fact]
    public void AdditionCarriesAndKeepsLeadingZeros()
    {
        Assert.Equal("100000000000000000000", B2_CoinNotation.PlusNumString("99999999999999999999", "1"));
        // The sum keeps the width of the longer input, leading zeros included, and an empty string
        // counts as zero.
        Assert.Equal("010", B2_CoinNotation.PlusNumString("007", "3"));
        Assert.Equal("5", B2_CoinNotation.PlusNumString("", "5"));
    }

    [Fact]
    public void SubtractionSignBorrowAndZero()
    {
        Assert.Equal("-88", B2_CoinNotation.MinusNumString("12", "100"));
        // Unlike addition, subtraction leaves no leading zeros after a borrow, so 1000 minus 999
        // is "1", and equal values give "0".
        Assert.Equal("88", B2_CoinNotation.MinusNumString("100", "12"));
        Assert.Equal("-333", B2_CoinNotation.MinusNumString("123", "456"));
        Assert.Equal("1", B2_CoinNotation.MinusNumString("1000", "999"));
        Assert.Equal("0", B2_CoinNotation.MinusNumString("10", "10"));
        Assert.Equal("-0", B2_CoinNotation.MinusNumString("", "0"));
    }
}
