using UnityEngine;

/// <summary>
/// Emits tracer particles through one shared ParticleSystem, set from the serialized field when
/// this component starts. Until then, CreatTrasser does nothing.
/// </summary>
public class TrasserEffectsController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _trassersParticles;
    private static ParticleSystem _trassersParticlesStatic;
    private static Color _defaultColor = new Color(1f, 0.8f, 0f, 0.7f);
    private static float _defaultSpeed = 150f;
    private static float _defaultLifeTime = 0.7f;

	// Use this for initialization
	void Start ()
    {
        _trassersParticlesStatic = _trassersParticles;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    public static void CreatTrasser(Vector3 startPoint, Vector3 direction, float size = 0.08f)
    {
        if (_trassersParticlesStatic == null)
            return;

        // Velocity is direction times 150, so the direction's length scales the speed. The callers
        // here pass normalized vectors.
        _trassersParticlesStatic.Emit(startPoint, direction * _defaultSpeed, size, _defaultLifeTime, _defaultColor);
    }
}
