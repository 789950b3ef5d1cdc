// Stand-in for UnityEngine's inspector and serialization attributes (the Unity engine is not here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// This derives straight from Attribute, unlike Unity's HeaderAttribute, which derives from
    /// PropertyAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class UnityException : SystemException
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }
}
