namespace CleanMyPC.Common
{
    using System;
    using Alvario.Infrastructure.InAppAbTests;

    public static class InAppAbTestGenerator
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Draws group A or B with equal chance.
        /// </summary>
        public static InAppAbTestVariant ProvideVariantForTest(InAppAbTestType testType)
        {
            lock (random)
            {
                return random.Next(2) == 0 ? InAppAbTestVariant.A : InAppAbTestVariant.B;
            }
        }
    }
}
