using System;

internal sealed class LadderMultiplier
{
    private static CurvePoint MultiplyImpl(CurvePoint p, ByteSegment k, CurvePoint q, ByteSegment l)
    {
        Int32 bit = Math.Max(k.BitLength(), l.BitLength());

        // Computes k*p + l*q in one pass over the bits: one doubling per bit, and at most one
        // addition, using the precomputed p+q when both bits are set.
        CurvePoint sum = p.Add(q);
        CurvePoint result = p.GetCurve().GetInfinity();

        while (--bit >= 0)
        {
            result = result.Twice();
            if (k.TestBit(bit))
            {
                if (l.TestBit(bit))
                {
                    result = result.Add(sum);
                }
                else
                {
                    result = result.Add(p);
                }
            }
            else if (l.TestBit(bit))
            {
                result = result.Add(q);
            }
        }
        return result;
    }

    public static CurvePoint Multiply(CurvePoint p, ByteSegment k, CurvePoint q, ByteSegment l)
    {
        // Both points must lie on the same curve, or their sum is undefined.
        if (!p.GetCurve().Equals((object)q.GetCurve()))
        {
            throw new ArgumentException("الحدود المكملة للأسماء هي ألفا ولكنها ليست كذلك");
        }
        return MultiplyImpl(p, k, q, l);
    }
}
