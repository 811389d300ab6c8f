/*
 * Strips an npc instance down to a visual puppet, including inactive children. Joints and
 * GTAThirdPersonCharacter components are destroyed, then every component except Animator,
 * Transform, Renderer and MeshFilter. Each Animator is given _newAnimator when one is set.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;


public class ComponentCleanerNpcConfigurator : INpcConfigurator {
	[SerializeField]
	private RuntimeAnimatorController _newAnimator;
	/// <summary>
	/// Конфигурирует npc.
	/// </summary>
	/// <param name="npc">Npc.</param>
	public override Transform Configurate(Transform npc)
	{
		Joint[] joints = npc.GetComponentsInChildren<Joint> (true);
		foreach(var joint in joints)
		{
			Destroy(joint);
		}
		
		GTAThirdPersonCharacter[] models = npc.GetComponentsInChildren<GTAThirdPersonCharacter> (true);
		foreach (var model in models)
		{
			Destroy(model);
		}
		
		// Animator, Transform, Renderer and MeshFilter survive; every other component is destroyed, including
		// colliders and scripts.
		Component[] components = npc.GetComponentsInChildren<Component>(true);
		foreach (var component in components) 
		{
			if(component is Animator)
			{	
				if (_newAnimator != null) 
				{
					(component as Animator).runtimeAnimatorController = _newAnimator;
				}
			}else if (component is Transform || component is Renderer || component is MeshFilter) 
			{}else{
			Destroy(component);
			}
		}

		// The same transform is returned, so the spawner's configurator loop can pass it on to the
		// next configurator.
		return npc;
	}
}
