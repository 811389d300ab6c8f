using UnityEngine;

/// <summary>
/// Компонент конфигуратор npc.
/// </summary>
public abstract class INpcConfigurator : MonoBehaviour {

	/// <summary>
	/// Конфигурирует npc.
	/// </summary>
	/// <returns>The configurate.</returns>
	/// <param name="npc">Npc.</param>
	public virtual Transform Configurate(Transform npc)
	{
		// The base does nothing; subclasses may return a different transform, which becomes the
		// input for the next configurator.
		return npc;
	}

}
