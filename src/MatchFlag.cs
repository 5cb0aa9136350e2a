/*
 * Wraps a color name string so Unity can serialize it, and converts implicitly to and from string.
 * Equality and hashing both use the wrapped string, so two flags match exactly when their names
 * are equal.
 */
using System;
using UnityEngine;

[Serializable]
public struct MatchFlag
{
    [SerializeField] string value;

    /// <summary>
    /// An empty name marks non-matching pieces. A default-constructed flag holds null instead,
    /// which compares unequal to this value.
    /// </summary>
    public const string NotMatchable = "";
    public const string Red = "Red";
    public const string Green = "Green";
    public const string Blue = "Blue";
    public const string Yellow = "Yellow";
    public const string Pink = "Pink";
    public const string Purple = "Purple";

    public override bool Equals(object obj)
    {
        if (obj is MatchFlag)
        {
            return this.value == ((MatchFlag)obj).value;
        }
        else
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        // Null maps to 0, so default flags hash without throwing.
        if (this.value == null)
        {
            return 0;
        }

        return this.value.GetHashCode();
    }

    public static implicit operator MatchFlag(string val)
    {
        return new MatchFlag { value = val };
    }

    public static implicit operator String(MatchFlag t)
    {
        return t.value;
    }

    public override string ToString()
    {
        return this.value;
    }

    public static bool operator ==(MatchFlag a, MatchFlag b)
    {
        if (System.Object.ReferenceEquals(a, b)) return true;

        if ((object)a == null || (object)b == null) return false;

        return a.value == b.value;
    }

    public static bool operator !=(MatchFlag a, MatchFlag b)
    {
        return !(a == b);
    }
}
