/// <summary>
/// Told when a TimeDestroyer has destroyed its object.
/// </summary>
public delegate void OnDestroyed();
