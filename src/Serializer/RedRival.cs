/*
 * Serializable record of a rival: a car id, a star amount, title and description key strings, and
 * flags for being defeated and for the defeat having been shown.
 */
using System;

namespace Serializer
{
    [Serializable]
    public class RedRival
    {
        public int carId;
        public int starAmount;
        public string titleKey;
        public string descriptionKey;
        public bool defeated;
        public bool defeatShown;
    }
}
