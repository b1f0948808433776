using System;

internal sealed class LadderWalker : ScalarMultiplier
{
    public LadderWalker()
    {
    }
    public CurvePoint Walk(CurvePoint p, ByteSegment k, CurvePoint2 q)
    {
        ByteSegment e = k;
        {
            // Where bits of 3k and k differ, the bit of 3k chooses adding p or its negation.
            ByteSegment h = e.Multiply(ByteSegment.Three);
            CurvePoint negated = p.Negate();
            CurvePoint result = p;
            // Starts from p for the top bit of 3k.
            for (Int32 i = h.BitLength() - 2; i > 0; i--)
            {
                result = result.Twice();
                Boolean hBit = h.TestBit(i);
                Boolean eBit = e.TestBit(i);
                if (hBit != eBit)
                {
                    result = result.Add(hBit ? p : negated);
                }
            }
            return result;
        }
    }
}
