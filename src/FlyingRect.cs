/*
 * A trigger volume that raises RectHit when a collider named exactly "FuseCollider" enters. All
 * other colliders are ignored.
 */
using UnityEngine;
using System;

public class FlyingRect : MonoBehaviour
{

    public event EventHandler RectHit;

    void OnTriggerEnter(Collider other)
    {

        if (other.name == "FuseCollider")
        {
            OnRectHit(EventArgs.Empty);
        }
    }

    protected virtual void OnRectHit(EventArgs e)
    {
        // Se ci sono iscritti all'evento, lo raise
        if (RectHit != null)
        {
            RectHit(this, e);
        }
    }
}
