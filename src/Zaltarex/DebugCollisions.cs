/*
 * Keeps short rolling histories of the 2D physics callbacks a game object receives. Each collision
 * and trigger enter, stay and exit event is snapshotted into its own fixed array, with the newest
 * entry at index 0. A snapshot copies the time, the colliders and rigidbodies involved, and their
 * velocities at that moment, so later motion does not alter it. Reset gives any missing array five
 * slots, and FixedUpdate keeps the current time beside the histories. Awake throws an
 * InvalidOperationException that names the object.
 */
using System;
using UnityEngine;

namespace Zaltarex
{
  public class DebugCollisions : MonoBehaviour
  {
    /// <summary>
    /// Snapshot of one trigger partner. Set fills it from a live collider, and CopyFrom duplicates
    /// another snapshot value by value.
    /// </summary>
    [Serializable]
    public class SerializedCollider
    {
      public float time;
      public string name;
      public Rigidbody2D body;
      public Vector2 bodyVelocity;
      public Collider2D collider;
      public bool isTrigger;

      public void Set(Collider2D source)
      {
        time = Time.time;
        name = source.name;
        body = source.attachedRigidbody;
        // A collider with no attached rigidbody records zero velocity.
        bodyVelocity = body != null ? body.velocity : Vector2.zero;
        collider = source;
        isTrigger = source.isTrigger;
      }

      public void CopyFrom(SerializedCollider other)
      {
        time = other.time;
        name = other.name;
        body = other.body;
        bodyVelocity = other.bodyVelocity;
        collider = other.collider;
        isTrigger = other.isTrigger;
      }
    }

    [Serializable]
    public class SerializedCollision
    {
      public float time;
      public Rigidbody2D body;
      public Vector2 selfVelocity;
      public Vector2 relativeVelocity;
      public SerializedCollider collider;


      public void Set(Collision2D source)
      {
        time = Time.time;
        // A contact's otherCollider is this object's own collider, so body and selfVelocity
        // describe this side. contacts must hold at least one entry.
        body = source.contacts[0].otherCollider.attachedRigidbody;
        selfVelocity = body != null ? body.velocity : Vector2.zero;
        relativeVelocity = source.relativeVelocity;
        // Fills the nested snapshot in place, so collider must already hold an instance.
        collider.Set(source.collider);
      }

      public void CopyFrom(SerializedCollision other)
      {
        time = other.time;
        body = other.body;
        selfVelocity = other.selfVelocity;
        relativeVelocity = other.relativeVelocity;
        collider.CopyFrom(other.collider);
      }
    }

    public float time;
    public SerializedCollision[] 	lastCollisions;
    public SerializedCollision[] 	lastStayCollisions;
    public SerializedCollision[] 	lastExitCollisions;
    public SerializedCollider[] 	lastTriggers;
    public SerializedCollider[] 	lastStayTriggers;
    public SerializedCollider[] 	lastExitTriggers;

    protected void Awake()
    {
      throw new InvalidOperationException("DebugCollisions on " + name + " at RELEASE!");
    }

    protected void FixedUpdate()
    {
      // Updated every physics step so it can be compared with the time stamps of the snapshots.
      time = Time.time;
    }

    protected void Reset()
    {
      // Only null arrays are replaced, so arrays that are already assigned keep their size and
      // contents.
      if (lastCollisions == null)
      {
        lastCollisions = new SerializedCollision[5];
      }

      if (lastStayCollisions == null)
      {
        lastStayCollisions = new SerializedCollision[5];
      }

      if (lastExitCollisions == null)
      {
        lastExitCollisions = new SerializedCollision[5];
      }

      if (lastTriggers == null)
      {
        lastTriggers = new SerializedCollider[5];
      }

      if (lastStayTriggers == null)
      {
        lastStayTriggers = new SerializedCollider[5];
      }

      if (lastExitTriggers == null)
      {
        lastExitTriggers = new SerializedCollider[5];
      }
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
      RecordCollision(lastCollisions, collision);
    }

    protected void OnCollisionStay2D(Collision2D collision)
    {
      RecordCollision(lastStayCollisions, collision);
    }

    protected void OnCollisionExit2D(Collision2D collision)
    {
      RecordCollision(lastExitCollisions, collision);
    }

    protected void OnTriggerEnter2D(Collider2D collider)
    {
      RecordTrigger(lastTriggers, collider);
    }

    protected void OnTriggerStay2D(Collider2D collider)
    {
      RecordTrigger(lastStayTriggers, collider);
    }

    protected void OnTriggerExit2D(Collider2D collider)
    {
      RecordTrigger(lastExitTriggers, collider);
    }

    private static void RecordCollision(SerializedCollision[] array, Collision2D collision)
    {
      // Copies from the end toward the front. With five slots, slot 3 goes to 4, then 2 to 3, 1 to
      // 2 and 0 to 1, dropping the old slot 4 and freeing slot 0. Copying front to back would
      // spread slot 0 into every slot. Each element must be non-null.
      for (int i = array.Length - 1; i >= 1; --i)
      {
        array[i].CopyFrom(array[i - 1]);
      }

      array[0].Set(collision);
    }

    private static void RecordTrigger(SerializedCollider[] array, Collider2D collider)
    {
      for (int i = array.Length - 1; i >= 1; --i)
      {
        array[i].CopyFrom(array[i - 1]);
      }

      array[0].Set(collider);
    }
  }
}
