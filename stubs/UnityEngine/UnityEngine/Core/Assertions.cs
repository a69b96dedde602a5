// Stand-in for the Unity engine (UnityEngine.Assertions), not the product: Assert, which throws on failure.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
                throw new AssertionException("Value was False", message);
        }

        public static void IsNotNull<T>(T value) where T : class { IsNotNull(value, null); }
        public static void IsNotNull<T>(T value, string message) where T : class
        {
            if (IsNullValue(value))
                throw new AssertionException("Value was Null", message);
        }

        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(actual, expected))
                throw new AssertionException("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }

        private static bool IsNullValue(object value)
        {
            return value is Object obj ? obj == null : value == null;
        }
    }
}
