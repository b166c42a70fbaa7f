/// <summary>
/// Marks a singleton that belongs to its scene: Singleton/SingletonShop do not keep it on load.
/// </summary>
public interface IDestroyable
{
}
