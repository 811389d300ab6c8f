using System.Collections;
using UnityEngine;

/// <summary>
/// A magic caster in an NPC's children (its hand). The animation event OnCreateMagicBall makes a
/// ball from magicBallPrefab held at this point; OnThrowMagicBall lets it go toward the target's
/// chest at speed, and on arrival the target takes damage from the NPC. Without a target the ball
/// flies straight on; a thrown ball is gone after lifeTime.
/// </summary>
public class MagicAttack : MonoBehaviour
{
    public GameObject magicBallPrefab;
    public float speed = 10f;
    public float damage = 20f;
    public float lifeTime = 3f;

    private Transform _ball;

    public void OnCreateMagicBall()
    {
        // A ball still in the hand from an interrupted throw is replaced.
        if (_ball)
        {
            Destroy(_ball.gameObject);
        }
        _ball = Instantiate(magicBallPrefab, transform.position, transform.rotation, transform).transform;
    }

    public void OnThrowMagicBall(CharLife target)
    {
        if (_ball == null)
        {
            return;
        }
        Transform ball = _ball;
        _ball = null;
        ball.SetParent(null);
        Destroy(ball.gameObject, lifeTime);
        StartCoroutine(Fly(ball, target, transform.root.forward));
    }

    private IEnumerator Fly(Transform ball, CharLife target, Vector3 direction)
    {
        GameObject source = transform.root.gameObject;
        while (ball)
        {
            float step = speed * Time.deltaTime;
            if (target)
            {
                Vector3 toTarget = target.transform.position + Vector3.up - ball.position;
                if (toTarget.magnitude <= step)
                {
                    target.TakeDamage(damage, source);
                    Destroy(ball.gameObject);
                    yield break;
                }
                direction = toTarget.normalized;
            }
            ball.position += direction * step;
            yield return null;
        }
    }
}
