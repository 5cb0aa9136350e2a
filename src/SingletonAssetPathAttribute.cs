using System;

/// <summary>
/// The project path of a SingletonAsset's file, e.g. "Assets/[Database]/Resources/X.asset".
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SingletonAssetPathAttribute : Attribute {

	public SingletonAssetPathAttribute(string path) {
		this.Path = path;
	}

	public string Path { get; private set; }
}
