/*
 * Pause stores a body's velocities on a Velocity2DTmp component and freezes the body as kinematic;
 * Resume restores them and removes that component.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
    public static void Pause(this Rigidbody2D rigidbody2D, GameObject gameObject)
    {
        gameObject.AddComponent<Velocity2DTmp>().Set(rigidbody2D);
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.angularVelocity = 0f;
        rigidbody2D.isKinematic = true;
    }

    public static void Resume(this Rigidbody2D rigidbody2D, GameObject gameObject)
    {
        // Without a stored Velocity2DTmp, Resume does nothing, so a second Resume changes nothing.
        if (gameObject.GetComponent<Velocity2DTmp>() == null)
        {
            return;
        }

        rigidbody2D.velocity = gameObject.GetComponent<Velocity2DTmp>().Velocity;
        rigidbody2D.angularVelocity = gameObject.GetComponent<Velocity2DTmp>().AngularVelocity;
        rigidbody2D.isKinematic = false;
        GameObject.Destroy(gameObject.GetComponent<Velocity2DTmp>());
    }
}
