/*
 * Every half second, reads the player's battle target and gives that object's renderers a copy of
 * an outline material. Their own shared materials are restored when the target goes away or
 * changes. The player character and its user control are found through the Player tag and cached;
 * until they are found, each tick does nothing else. Outlined renderers and their earlier
 * materials are kept in a list so that DeactivateOutline can undo InitOutline.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;

public class OutlineTargetingObject : MonoBehaviour
{
    [SerializeField]
    private Material baseOutlineMaterial;

    private Transform _outlinedObj;
    private GTAThirdPersonCharacter _playerPersonal;
    private GTAThirdPersonUserControl _playerUserController;
    private List<OutlinedMeshes> _outlinedMeshesList = new List<OutlinedMeshes>();
    /// <summary>
    /// Pairs a renderer with the shared material it had before it was outlined.
    /// </summary>
    private struct OutlinedMeshes
    {
        private Renderer _rendMesh;
        private Material _baseMaterial;

        public OutlinedMeshes(Renderer renderMesh, Material baseNaterial)
        {
            _rendMesh = renderMesh;
            _baseMaterial = baseNaterial;
        }

        public Renderer RendMesh
        {
            get { return _rendMesh; }
        }

        public Material BaseMaterial
        {
            get { return _baseMaterial; }
        }
    }

    private void Start()
    {
        InvokeRepeating("Work", 0, 0.5f);
    }

    private void Work()
    {
        if (_playerPersonal == null)
        {
            if (GameObject.FindGameObjectWithTag("Player") && 
                GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>())
            {
                _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();
                _playerUserController = _playerPersonal.GetComponent<GTAThirdPersonUserControl>();
            }
            return;
        }
        
        if (_playerUserController.BattleTarget != null)
        {
            ActivateOutline(_playerUserController.BattleTarget);
        }
        else if (_outlinedObj != null)
        {
            DeactivateOutline();
        }
    }

    private void ActivateOutline(Transform obj)
    {
        if (_outlinedObj == null)
        {
            InitOutline(obj);
        }
        else if(_outlinedObj.GetInstanceID() != obj.GetInstanceID())
        {
            DeactivateOutline();
            InitOutline(obj);
         }
    }

    private void DeactivateOutline()
    {
        _outlinedObj = null;
        foreach (var meth in _outlinedMeshesList)
        {
            // The per-renderer outline copies are destroyed before the saved shared materials
            // are put back.
            Destroy(meth.RendMesh.sharedMaterial);
            meth.RendMesh.sharedMaterial = meth.BaseMaterial;
        }
        _outlinedMeshesList.Clear();
    }
    private void InitOutline(Transform obj)
    {
        _outlinedMeshesList.Clear();
        _outlinedObj = obj;
        var transforms = obj.GetComponentsInChildren<Renderer>();
        foreach (var rend in transforms)
        {
            _outlinedMeshesList.Add(new OutlinedMeshes(rend, rend.sharedMaterial));
            // The shared template takes each renderer's texture just before it is copied, so each
            // copy carries that renderer's texture.
            baseOutlineMaterial.mainTexture = rend.sharedMaterial.mainTexture;
            // Assigning material, not sharedMaterial, gives this renderer its own instance, which
            // DeactivateOutline later destroys through sharedMaterial.
            rend.material = new Material(baseOutlineMaterial);
        }
    }
}
