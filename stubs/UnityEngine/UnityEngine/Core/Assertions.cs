// Stand-in for the Unity engine (UnityEngine.Assertions), not the product: the game's files import this namespace and nothing in it is called; AssertionException keeps it in being.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }
}
