/*
 * Converts a parsed decimal digit string (DecimalNumber) to a double by hand. ConvertToDouble
 * packs up to 18 significant digits into a 64-bit integer, normalizes it and multiplies by
 * table-driven powers of ten for the decimal scale. It then rounds to 53 bits and assembles the
 * IEEE 754 bit pattern, including subnormals and infinities. TryParseDouble wraps it and rejects
 * infinite results, while IncrementDecimalDigits separately rounds the digit buffer to a given
 * length. DoubleBits reads the fields of a double through pointers.
 */
using System;

internal static class DecimalToDoubleConverter
{
    /// <summary>
    /// Reads the upper 32 bits at byte offset 4, which relies on little-endian layout. The exponent
    /// sits in bits 52 to 62, the sign in bit 63 and the fraction in the low 52 bits.
    /// </summary>
    private static class DoubleBits
    {
        public static unsafe uint GetExponent(double value)
        {
            return *(uint*)((byte*)(&value) + 4) >> 20 & 0x7FF;
        }

        public static unsafe ulong GetMantissa(double value)
        {
            return *(uint*)(&value) | ((ulong)(*(uint*)((byte*)(&value) + 4) & 0xFFFFF) << 32);
        }

        public static unsafe bool IsNegative(double value)
        {
            return *(uint*)((byte*)(&value) + 4) >> 31 != 0;
        }
    }

    /// <summary>
    /// Index i holds a normalized 64-bit mantissa for a decimal scale of i + 1 places upward
    /// (entries 0 to 14) or downward (entries 15 to 29). SmallPowerExponents gives the binary
    /// exponents used with them.
    /// </summary>
    private static readonly ulong[] SmallPowerMantissas = new ulong[30]
    {
        11529215046068469760uL,
        14411518807585587200uL,
        18014398509481984000uL,
        11258999068426240000uL,
        14073748835532800000uL,
        17592186044416000000uL,
        10995116277760000000uL,
        13743895347200000000uL,
        17179869184000000000uL,
        10737418240000000000uL,
        13421772800000000000uL,
        16777216000000000000uL,
        10485760000000000000uL,
        13107200000000000000uL,
        16384000000000000000uL,
        14757395258967641293uL,
        11805916207174113035uL,
        9444732965739290428uL,
        15111572745182864686uL,
        12089258196146291749uL,
        9671406556917033399uL,
        15474250491067253438uL,
        12379400392853802751uL,
        9903520314283042201uL,
        15845632502852867522uL,
        12676506002282294018uL,
        10141204801825835215uL,
        16225927682921336344uL,
        12980742146337069075uL,
        10384593717069655260uL
    };

    private static readonly sbyte[] SmallPowerExponents = new sbyte[15]
    {
        4,
        7,
        10,
        14,
        17,
        20,
        24,
        27,
        30,
        34,
        37,
        40,
        44,
        47,
        50
    };

    /// <summary>
    /// Same layout in steps of sixteen decimal places: entries 0 to 20 scale up by 16 × (i + 1)
    /// places and entries 21 to 41 scale down. LargePowerExponents gives the binary exponents.
    /// </summary>
    private static readonly ulong[] LargePowerMantissas = new ulong[42]
    {
        10240000000000000000uL,
        11368683772161602974uL,
        12621774483536188886uL,
        14012984643248170708uL,
        15557538194652854266uL,
        17272337110188889248uL,
        9588073174409622172uL,
        10644899600020376798uL,
        11818212630765741798uL,
        13120851772591970216uL,
        14567071740625403792uL,
        16172698447808779622uL,
        17955302187076837696uL,
        9967194951097567532uL,
        11065809325636130658uL,
        12285516299433008778uL,
        13639663065038175358uL,
        15143067982934716296uL,
        16812182738118149112uL,
        9332636185032188787uL,
        10361307573072618722uL,
        16615349947311448416uL,
        14965776766268445891uL,
        13479973333575319909uL,
        12141680576410806707uL,
        10936253623915059637uL,
        9850501549098619819uL,
        17745086042373215136uL,
        15983352577617880260uL,
        14396524142538228461uL,
        12967236152753103031uL,
        11679847981112819795uL,
        10520271803096747049uL,
        9475818434452569218uL,
        17070116948172427008uL,
        15375394465392026135uL,
        13848924157002783096uL,
        12474001934591998882uL,
        11235582092889474480uL,
        10120112665365530972uL,
        18230774251475056952uL,
        16420821625123739930uL
    };

    private static readonly short[] LargePowerExponents = new short[21]
    {
        54,
        107,
        160,
        213,
        266,
        319,
        373,
        426,
        479,
        532,
        585,
        638,
        691,
        745,
        798,
        851,
        904,
        957,
        1010,
        1064,
        1117
    };

    /// <summary>
    /// Rounds the digit buffer to at most digitCount digits, rounding half up, and drops trailing
    /// zeros. For 1995 cut to three digits, the code sees '5' at the cut, skips both '9's and turns
    /// '1' into '2', leaving 2. For 999 cut to two digits, the carry runs past every digit, so nmq
    /// grows by one and the buffer becomes 1. A buffer left with no digits becomes zero, with nmq 0
    /// and nmr false.
    /// </summary>
    public static void IncrementDecimalDigits(ref DecimalNumber number, int digitCount)
    {
        // Digits are ASCII codes (48 is '0', 53 is '5', 57 is '9'), and a 0 byte ends the buffer.
        DigitBuffer<byte> digits = number.nor();
        int position = 0;
        while (position < digitCount && digits[position] != 0)
        {
            position++;
        }
        if (position == digitCount && digits[position] >= 53)
        {
            while (position > 0 && digits[position - 1] == 57)
            {
                position--;
            }
            if (position > 0)
            {
                digits[position - 1] = (byte)(digits[position - 1] + 1);
            }
            else
            {
                number.nmq++;
                digits[0] = 49;
                position = 1;
            }
        }
        else
        {
            while (position > 0 && digits[position - 1] == 48)
            {
                position--;
            }
        }
        if (position == 0)
        {
            number.nmq = 0;
            number.nmr = false;
        }
        digits[position] = 0;
    }

    /// <summary>
    /// An exponent field of 2047 means infinity or NaN, which is reported as failure with result 0.
    /// A zero result is rewritten as 0.0, which drops the sign of a negative zero.
    /// </summary>
    internal static bool TryParseDouble(ref DecimalNumber number, out double result)
    {
        double value = ConvertToDouble(ref number);
        uint exponent = DoubleBits.GetExponent(value);
        ulong mantissa = DoubleBits.GetMantissa(value);
        if (exponent == 2047)
        {
            result = 0.0;
            return false;
        }
        if (exponent == 0 && mantissa == 0)
        {
            value = 0.0;
        }
        result = value;
        return true;
    }

    /// <summary>
    /// Returns the value DigitParser.jhl reads from the first count digits. Callers pass at most
    /// nine digits, so the value fits in a uint.
    /// </summary>
    private static uint ParseDigits(ArrayView<byte> digits, int count)
    {
        DigitParser.jhl(digits.eet(0, count), out var value, out var _, 'D');
        return value;
    }

    /// <summary>
    /// Widening before the multiply keeps the full 64-bit product of two 32-bit values.
    /// </summary>
    private static ulong Multiply32(uint left, uint right)
    {
        return (ulong)left * (ulong)right;
    }

    /// <summary>
    /// Approximates the high 64 bits of the 128-bit product from the high×high term and the upper
    /// halves of the two cross terms, dropping the low×low term and its carries. Both inputs have
    /// the top bit set, so the product is at least 2^126. At most one left shift, with a matching
    /// exponent decrement, is then needed to restore normalization.
    /// </summary>
    private static ulong MultiplyHigh64(ulong left, ulong right, ref int exponent)
    {
        ulong result = Multiply32((uint)(left >> 32), (uint)(right >> 32)) + (Multiply32((uint)(left >> 32), (uint)right) >> 32) + (Multiply32((uint)left, (uint)(right >> 32)) >> 32);
        if ((result & 0x8000000000000000uL) == 0)
        {
            result <<= 1;
            exponent--;
        }
        return result;
    }

    private static int Abs(int value)
    {
        if (value < 0)
        {
            return -value;
        }
        return value;
    }

    /// <summary>
    /// Reads at most 18 significant digits; any digits beyond them affect only the scale. For
    /// 12345678901, the head is 123456789 and the two-digit tail is 01, combined as 123456789 × 100
    /// + 1.
    /// </summary>
    private unsafe static double ConvertToDouble(ref DecimalNumber number)
    {
        ArrayView<byte> digits = (ArrayView<byte>)number.nor();
        int position = 0;
        int totalDigits = number.nou();
        int remaining = totalDigits;
        // Leading '0' digits are skipped and not counted, so an all-zero buffer returns 0.0.
        while (digits[position] == 48)
        {
            position++;
            remaining--;
        }
        if (remaining == 0)
        {
            return 0.0;
        }
        int chunk = Math.Min(remaining, 9);
        remaining -= chunk;
        ulong mantissa = ParseDigits(digits, chunk);
        if (remaining > 0)
        {
            chunk = Math.Min(remaining, 9);
            remaining -= chunk;
            // The head is multiplied by the table-derived power of ten for the tail's digit count
            // before the tail is added.
            mantissa = Multiply32((uint)mantissa, (uint)(SmallPowerMantissas[chunk - 1] >> 64 - SmallPowerExponents[chunk - 1])) + ParseDigits(digits.eet(9), chunk);
        }
        // scale is the power of ten applied to the integer mantissa. With nmq 1 and digits 125 it
        // is 1 − 3 = −2, giving 125 × 10^-2.
        int scale = number.nmq - (totalDigits - remaining);
        int absScale = Abs(scale);
        // A scale of magnitude 352 or more is out of range whatever the digits are. The result is
        // signed infinity for a positive scale and signed zero for a negative one, with no
        // multiplication.
        if (absScale >= 352)
        {
            ulong bits = (scale > 0) ? 9218868437227405312uL : 0uL;
            if (number.nmr)
            {
                bits |= 0x8000000000000000uL;
            }
            return *(double*)(&bits);
        }
        // The shifts move the highest set bit to bit 63 while exponent tracks the bit length. A
        // mantissa of 1 takes all six shifts (63 places) and ends with exponent 1.
        int exponent = 64;
        if ((mantissa & 0xFFFFFFFF00000000uL) == 0)
        {
            mantissa <<= 32;
            exponent -= 32;
        }
        if ((mantissa & 0xFFFF000000000000uL) == 0)
        {
            mantissa <<= 16;
            exponent -= 16;
        }
        if ((mantissa & 0xFF00000000000000uL) == 0)
        {
            mantissa <<= 8;
            exponent -= 8;
        }
        if ((mantissa & 0xF000000000000000uL) == 0)
        {
            mantissa <<= 4;
            exponent -= 4;
        }
        if ((mantissa & 0xC000000000000000uL) == 0)
        {
            mantissa <<= 2;
            exponent -= 2;
        }
        if ((mantissa & 0x8000000000000000uL) == 0)
        {
            mantissa <<= 1;
            exponent--;
        }
        int index;
        // The low four bits of the scale's magnitude select one of fifteen small powers. A
        // negative scale uses the downward half of the table and moves the binary exponent by one
        // less than the table shift.
        if ((index = (absScale & 0xF)) != 0)
        {
            int shift = SmallPowerExponents[index - 1];
            exponent += ((scale < 0) ? (-shift + 1) : shift);
            ulong multiplier = SmallPowerMantissas[index + ((scale < 0) ? 15 : 0) - 1];
            mantissa = MultiplyHigh64(mantissa, multiplier, ref exponent);
        }
        // The remaining bits select a multiple of sixteen places from the large tables. The
        // largest scale that reaches here, 351, uses small index 15 and then large index 21.
        if ((index = absScale >> 4) != 0)
        {
            int shift = LargePowerExponents[index - 1];
            exponent += ((scale < 0) ? (-shift + 1) : shift);
            ulong multiplier = LargePowerMantissas[index + ((scale < 0) ? 21 : 0) - 1];
            mantissa = MultiplyHigh64(mantissa, multiplier, ref exponent);
        }
        // Bit 10 is the highest of the 11 bits dropped when only 53 remain, and adding 1023 plus
        // the lowest kept bit rounds half to even. If the sum wraps past 64 bits, the carry
        // becomes the new top bit and the exponent rises by one.
        if (((uint)mantissa & 0x400u) != 0)
        {
            ulong rounded = mantissa + 1023 + ((mantissa >> 11) & 1);
            if (rounded < mantissa)
            {
                rounded = ((rounded >> 1) | 0x8000000000000000uL);
                exponent++;
            }
            mantissa = rounded;
        }
        // Bias is 1022 rather than 1023 because the normalized mantissa is read as a fraction in
        // [0.5, 1).
        exponent += 1022;
        // A non-positive field means a subnormal, so the mantissa is shifted right past the 11
        // spare bits as well. At exactly -52, a large enough mantissa still rounds up to the
        // smallest subnormal, and anything lower becomes zero.
        if (exponent <= 0)
        {
            if (exponent == -52 && mantissa >= 9223372036854775896uL)
            {
                mantissa = 1uL;
            }
            else if (exponent <= -52)
            {
                mantissa = 0uL;
            }
            else
            {
                mantissa >>= -exponent + 11 + 1;
            }
        }
        else if (exponent >= 2047)
        {
            // A field of 2047 or more overflows to infinity.
            mantissa = 9218868437227405312uL;
        }
        else
        {
            // In the normal case the field goes into bits 52 to 62, and the mask drops the
            // implicit leading 1 from the 52 fraction bits.
            mantissa = ((ulong)exponent << 52) + ((mantissa >> 11) & 0xFFFFFFFFFFFFFuL);
        }
        // The sign comes from nmr and is applied last, so infinities and zeros can be negative
        // too.
        if (number.nmr)
        {
            mantissa |= 0x8000000000000000uL;
        }
        return *(double*)(&mantissa);
    }
}
