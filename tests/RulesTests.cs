/*
 * Checks NumberConverter's short form: whole below 10000, four digits truncated with a suffix
 * above that, and ERROR when the amount is too large.
 */
using System.Numerics;
using Xunit;

public class RulesTests
{
    [Theory]
    [InlineData("9999", "9999")]
    [InlineData("12045", "12.04K")]
    [InlineData("123456", "123.4K")]
    [InlineData("1000000", "1.000M")]
    [InlineData("4000000000000000000", "4.000BB")]
    [InlineData("1000000000000000000000000000000000", "ERROR")]
    public void MoneyIsShownInShortForm(string amount, string shown)
    {
        Assert.Equal(shown, NumberConverter.Convert(BigInteger.Parse(amount)));
    }
}
