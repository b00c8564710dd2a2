/*
 * Formats large BigInteger amounts as short text with a suffix, such as 12345 as 12.34K. The loop
 * divides by a thousand until under a thousand, counting divisions to pick the suffix and keeping
 * the last remainder for the decimals. The result shows four significant digits, truncated.
 */
using UnityEngine;
using System.Numerics;

public static class NumberConverter
{
    private static BigInteger thousand = BigInteger.Parse("1000");

    public static string Convert(BigInteger amount)
    {
        int index = 0;
        // Negative amounts also return here unformatted.
        if(amount < 10000) //A thousand is too small to convert, so only convert 10 thousand+
            return (amount.ToString());

        BigInteger previousAmount = new BigInteger();
        BigInteger editedPreviousAmount = new BigInteger();

        while(amount >= 1000) //This is like converting to binary, dividing and counting remainder, as long as remainder is over 1000 convert DOWN.
        {   
            previousAmount = amount;
            amount = BigInteger.Divide(amount, thousand);
            index++;
            // Only the last division's remainder is kept: 1,234,567 ends with amount 1, index 2
            // and remainder 234, and lower digits are dropped.
            if(amount < 1000)
            {
                BigInteger multipliedAmount = BigInteger.Multiply(amount, thousand);
                editedPreviousAmount = BigInteger.Subtract(previousAmount, multipliedAmount);
            }
        }

        string text = amount.ToString();
        int decimalPlaces = 1;

        // decimalPlaces counts leading digits backwards: 1 for three digits, 2 for two, 3 for one,
        // so fewer digits get more decimals.
        if(amount < 100)
            decimalPlaces++;
        
        if(amount < 10)
            decimalPlaces++;

        // Each branch fills the decimals so four digits show in all: 123,456 gives 123.4, 12,345
        // gives 12.34, 1,234,567 gives 1.234. A small remainder is padded with zeros, so 12,045
        // gives 12.04 and 123,045 gives 123.0.
        if(decimalPlaces == 1)
        {
            if(editedPreviousAmount >= 100)
            {
                editedPreviousAmount = BigInteger.Divide(editedPreviousAmount, new BigInteger(100));
                text = text + "." + editedPreviousAmount.ToString();
            }
            else
                text += ".0";
        }
        else if(decimalPlaces == 2)
        {
            if(editedPreviousAmount >= 100)
            {
                editedPreviousAmount = BigInteger.Divide(editedPreviousAmount, new BigInteger(10));
                text = text + "." + editedPreviousAmount.ToString();
            }
            else if(editedPreviousAmount >= 10)
            {
                editedPreviousAmount = BigInteger.Divide(editedPreviousAmount, new BigInteger(10));
                text = text + ".0" + editedPreviousAmount.ToString();
            }
            else
                text += ".00";
        }
        else if(editedPreviousAmount >= 100)
            text = text + "." + editedPreviousAmount.ToString();
        else if(editedPreviousAmount >= 10)
            text = text + ".0" + editedPreviousAmount.ToString();
        else
            text = text + ".00" + editedPreviousAmount.ToString();

        // index counts the divisions by a thousand: K for one, M for two, up to FF for ten; more
        // than ten divisions return ERROR.
        switch(index)
        {
            case 1: return text + "K";
            case 2: return text + "M";
            case 3: return text + "B";
            case 4: return text + "T";
            case 5: return text + "AA";
            case 6: return text + "BB";
            case 7: return text + "CC";
            case 8: return text + "DD";
            case 9: return text + "EE";
            case 10: return text + "FF";
        }

        return "ERROR";
    }
}
