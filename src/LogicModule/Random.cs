using System;

namespace LogicModule
{
    /// <summary>
    /// The same seed always yields the same sequence, since the state and arithmetic are entirely
    /// local to this class.
    /// </summary>
    public class Random
    {
        private const int MBIG = Int32.MaxValue; //2147483647
        private const int MSEED = 161803398;
        private const int MZ = 0;
        private int inext;
        private int inextp;
        private Int32[] SeedArray = new Int32[56];

        /// <summary>
        /// Masking clears the sign bit, so the default seed is never negative.
        /// </summary>
        public Random() : this(Environment.TickCount & Int32.MaxValue)
        {
        }

        //Initializes a new instance of the C#.Random class, using the specified seed value.
        public Random(Int32 Seed)
        {
            Int32 ii;
            Int32 mj, mk;

            //Initialize our Seed array.
            //This algorithm comes from Numerical Recipes in C (2nd Ed.)
            mj = MSEED - Math.Abs(Seed);

            SeedArray[55] = mj;
            mk = 1;

            // Index 0 of SeedArray is never used; the state lives in entries 1 to 55.
            for (Int32 i = 1; i < 55; i++)
            {  //Apparently the range [1..55] is special (Knuth) and so we're wasting the 0'th position.
                ii = (21 * i) % 55;
                SeedArray[ii] = mk;
                mk = mj - mk;

                // Keeps every state entry in the range 0 to MBIG-1.
                if (mk < 0) mk += MBIG;
                mj = SeedArray[ii];
            }
            for (Int32 k = 1; k < 5; k++)
            {
                for (Int32 i = 1; i < 56; i++)
                {
                    SeedArray[i] -= SeedArray[1 + (i + 30) % 55];

                    if (SeedArray[i] < 0)
                    {
                        SeedArray[i] += MBIG;
                    }
                }
            }
            // The two read indices start 21 apart. InternalSample moves both by one per call, so
            // the gap stays 21.
            inext = 0;
            inextp = 21;
            Seed = 1;
        }

        //Gets the next random unit. It is the main worker bee of all the other methods. Each method maps the 0-1 double returned from Sample to the desired range. Sample is protected and can be called by inheriting classes.
        protected virtual Double Sample()
        {
            //Including this division at the end gives us significantly improved random number distribution.
            return (InternalSample() * (1.0 / MBIG));
        }

        /// <summary>
        /// Each result overwrites one state entry, so every call advances the stream. Results lie
        /// in 0 to MBIG-1.
        /// </summary>
        private Int32 InternalSample()
        {
            Int32 locINext = inext;
            Int32 locINextp = inextp;

            // Both indices wrap from 55 back to 1, skipping 0.
            if (++locINext >= 56) locINext = 1;
            if (++locINextp >= 56) locINextp = 1;

            Int32 retVal = SeedArray[locINext] - SeedArray[locINextp];

            if (retVal < 0) retVal += MBIG;

            SeedArray[locINext] = retVal;
            inext = locINext;
            inextp = locINextp;

            Log.WriteLine(retVal.ToString(), ConsoleColor.Gray);
            return retVal;
        }

        //Returns a non-negative random integer.
        public virtual Int32 Next()
        {
            return InternalSample();
        }

        private double GetSampleForLargeRange()
        {
            // The distribution of double value returned by Sample 
            // is not distributed well enough for a large range.
            // If we use Sample for a range [Int32.MinValue..Int32.MaxValue)
            // We will end up getting even numbers only.

            Int32 result = InternalSample();
            // Note we can't use addition here. The distribution will be bad if we do that.
            Boolean negative = (InternalSample() % 2 == 0) ? true : false; // decide the sign based on second sample
            if (negative)
            {
                result = -result;
            }
            double d = result;
            d += (Int32.MaxValue - 1); // get a number in range [0 .. 2 * Int32MaxValue - 1)
            d /= 2 * (uint)Int32.MaxValue - 1;
            return d;
        }

        //Returns a random number between the Specified range.
        public virtual float Range(float minValue, float maxValue)
        {
            // Bounds may be given in either order; equal bounds always return minValue.
            if (minValue > maxValue)
            {
                float tmp = minValue;
                minValue = maxValue;
                maxValue = tmp;
            }

            var range = maxValue - minValue;
            return (float)(Sample() * range) + minValue;
        }

        //Returns a random number between the Specified range.
        public virtual Int32 Range(Int32 minValue, Int32 maxValue)
        {
            // maxValue is exclusive: Range(3, 7) gives 3 to 6, and Range(5, 5) gives 5. Bounds may
            // be given in either order.
            if (minValue > maxValue)
            {
                Int32 tmp = minValue;
                minValue = maxValue;
                maxValue = tmp;
            }

            // The result is Int64 because Int32.MaxValue - Int32.MinValue would cause an larger number than Int32.MaxValue
            Int64 range = (Int64)maxValue - minValue;

            // If the range is <= Int32MaxValue, we can use Sample.
            // additionally, If the range is negative, it means the range was > Int32MaxValue.
            // This means we are in the 2nd case: [(Int32MaxValue + 1)... Int32MaxValue - Int32MinValue)
            if (range <= Int32.MaxValue)
            {
                // If the range is <= Int32MaxValue, sample is returns a number sufficient for that range.
                // One thing to notice is that we cast to a Double. Otherwise we could get an overflow
                return (Int32)(Sample() * range) + minValue;
            }
            else
            {
                return (Int32)((long)(GetSampleForLargeRange() * range) + minValue);
            }
        }

        /// <summary>
        /// Same as Sample: a double in [0, 1).
        /// </summary>
        public virtual double value()
        {
            return Sample();
        }
    }
}
