/*
 * Stops physics collisions among the assigned colliders at Start, and between each of them and any
 * collider later sent through the AddToIgnory event.
 */
using UnityEngine;

public class AddToIgnoryColliders : MonoBehaviour {
    public Collider[] collids;

    void Awake() 
    {
        CEvent.Registry(this, "AddToIgnory");
    }

    void Start() 
    {
        if (collids == null)
            return;

        for (int i = 0; i < collids.Length - 1; i++)
        {
            // j starts at i, so each pair is visited once, and the self-pair is skipped by the
            // inequality check.
            for (int j = i; j < collids.Length; j++)
            {
                if (collids[i] != collids[j])
                    Physics.IgnoreCollision(collids[i], collids[j]);
            }
        }
    }

    private void AddToIgnory(Collider collid) 
    {
        if (collid == null)
            return;

        for (int i = 0; i < collids.Length; i++)
        {
            if (collid != collids[i])
                Physics.IgnoreCollision(collid, collids[i]);
        }
    }
}
