/*
 * Spawns an npc at this object's position and rotation, either on Start or through SpawnNpc. When
 * NpcName is set, the prefab is taken by exact name from NpcAsset; otherwise a random prefab of
 * Npc_Type is used. The instance is then passed through the configurators in order, each receiving
 * the previous one's result, and finally handed to OnNpcSpawned. In the editor, outside play mode,
 * a green stick-figure gizmo marks the point.
 */
using UnityEngine;

/// <summary>
/// Компонент спаунер npc по точке.
/// </summary>
public class SpawnPointNPCAsset : MonoBehaviour {
		/// <summary>
		/// The field is hidden from the inspector but is public, so Unity still serializes it; it
		/// is set through NpcName.
		/// </summary>
		[HideInInspector]
		public string _npcName= string.Empty;
		/// <summary>
		/// Спаунит npc при старте.
		/// </summary>
		[SerializeField]
		private bool _spawnOnStart = false;
		/// <summary>
		/// Тип npc.
		/// </summary>
		[SerializeField]
		private NpcTypes.NpcType _npcType = NpcTypes.NpcType.none;
		/// <summary>
		/// Массив конфигураторов npc.
		/// </summary>
		[SerializeField]
		private INpcConfigurator[] _configurators = new INpcConfigurator[]{};

		/// <summary>
		/// Действие при спауне npc.
		/// </summary>
		public System.Action<Transform> OnNpcSpawned;

	public INpcConfigurator[] Configurators {
		get {
			return _configurators;
		} set {
			_configurators = value;
		}
	}

		/// <summary>
		/// Свойство, возвращающее тип npc.
		/// </summary>
		public NpcTypes.NpcType Npc_Type
		{
			get 
			{
				return _npcType;
			}
		}
		/// <summary>
		/// Свойство, отвечающее за имя спаунимого npc.
		/// </summary>
		public string NpcName
		{
			get
			{
				return _npcName;
			}
			set
			{
				_npcName = value;
			}
		}

		void Start () {

			if (_spawnOnStart) 
			{
				Spawn ();
			}
		}
		/// <summary>
		/// Спаунит npc по владелицу.
		/// </summary>
		Transform Spawn()
		{
			Transform NPCPrefub = null;

			// An empty name selects by type. GetRandomNpc throws when no npc matches, while
			// GetExactNpc logs an error and returns null, which makes Spawn return null.
			if (NpcName == string.Empty) {
				NPCPrefub = NpcAsset.Instance.GetRandomNpc (Npc_Type);
			} else {
				NPCPrefub = NpcAsset.Instance.GetExactNpc (NpcName);
			}

			if (NPCPrefub != null) {
				Transform npc = Instantiate (NPCPrefub, transform.position, transform.rotation) as Transform;

				foreach(INpcConfigurator configurator in _configurators)
				{
					// A configurator may return a different transform; the next configurator and
					// OnNpcSpawned receive whatever the previous step returned.
					npc = configurator.Configurate(npc);
				}

				if(OnNpcSpawned != null)
					OnNpcSpawned(npc);

				return npc;
			}

			return null;
		}

		/// <summary>
		/// This is the public way to spawn on demand; it returns the configured instance or null.
		/// </summary>
		public Transform SpawnNpc()
		{
			return Spawn ();
		}
		
		/// <summary>
		/// Рисует спаунер в сцене.
		/// </summary>
		[ExecuteInEditMode]
		private void OnDrawGizmos()
		{
			if (Application.isPlaying)
				return;
			
			Gizmos.color = new Color(0, 1, 0, 1);
			Gizmos.DrawLine (transform.position+transform.up, transform.position+transform.up*2f);
			Gizmos.DrawLine (transform.position+transform.up,transform.position+transform.right*0.5f);
			Gizmos.DrawLine (transform.position+transform.up,transform.position-transform.right*0.5f);
			
			Gizmos.DrawLine (transform.position+transform.up*1.5f,transform.position+transform.up*1.2f+transform.right*0.5f);
			Gizmos.DrawLine (transform.position+transform.up*1.5f,transform.position+transform.up*1.2f-transform.right*0.5f);
			Gizmos.DrawLine (transform.position+transform.up*1.2f+transform.right*0.5f,transform.position+transform.up*1.2f+transform.right*0.5f+transform.forward*0.5f);
			Gizmos.DrawLine (transform.position+transform.up*1.2f-transform.right*0.5f,transform.position+transform.up*1.2f-transform.right*0.5f+transform.forward*0.5f);
			
			Gizmos.DrawSphere(transform.position+transform.up*1.8f,0.25f);
			
		}
	}
