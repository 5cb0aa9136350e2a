// Stand-in for the PoolManager plug-in's PoolManager: the registry of spawn pools by name.
public static class PoolManager {
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}
