using System;
using UnityEngine;

/// <summary>
/// A kind of piece: the name of its Piece class plus a match flag (its colour, or "" for none).
/// A missing flag counts as "".
/// </summary>
[Serializable]
public struct PieceId {
	[SerializeField] string typeName;
	[SerializeField] MatchFlag matchFlag;

	public static readonly PieceId Empty = new PieceId();

	public PieceId(string typeName, MatchFlag matchFlag) {
		this.typeName = typeName;
		this.matchFlag = matchFlag;
	}

	public static PieceId Create<T>(MatchFlag matchFlag = default(MatchFlag)) {
		return new PieceId(typeof(T).Name, matchFlag);
	}

	public string TypeName {
		get { return this.typeName ?? ""; }
	}

	public MatchFlag MatchFlag {
		get { return (string)this.matchFlag ?? ""; }
	}

	public bool IsEmpty {
		get { return this.TypeName.Length == 0; }
	}

	/// <summary>
	/// The piece class named by TypeName, or null.
	/// </summary>
	public Type SystemType {
		get { return this.IsEmpty ? null : typeof(PieceId).Assembly.GetType(this.TypeName); }
	}

	public static bool operator ==(PieceId a, PieceId b) {
		return a.TypeName == b.TypeName && a.MatchFlag == b.MatchFlag;
	}

	public static bool operator !=(PieceId a, PieceId b) {
		return !(a == b);
	}

	public override bool Equals(object obj) {
		return obj is PieceId && this == (PieceId)obj;
	}

	public override int GetHashCode() {
		return this.TypeName.GetHashCode() * 31 + this.MatchFlag.GetHashCode();
	}

	public override string ToString() {
		string flag = this.MatchFlag;
		return flag.Length == 0 ? this.TypeName : this.TypeName + ":" + flag;
	}
}
