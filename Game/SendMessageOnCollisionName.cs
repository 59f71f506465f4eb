/*
 * Watches trigger and collision entries and, when the other collider's object name equals objName,
 * sends msgToSend to objToSendTo with that collider's tag as the argument. Both handlers run the
 * same logic.
 */
using System;
using UnityEngine;
[Serializable]
public class SendMessageOnCollisionName : MonoBehaviour
{
    public string objName;

    public string msgToSend;

    public Transform objToSendTo;

    public bool requireReceiver;

    private string colliderTag;

    public SendMessageOnCollisionName()
    {
        this.InitializeInstance();
    }

    public virtual void OnTriggerEnter(Collider someCollider)
    {
        // Stored before the name check, so it holds the tag of the most recent contact even when
        // nothing is sent.
        colliderTag = someCollider.tag;
        if (someCollider.name == objName)
        {
            // A receiver is required only when requireReceiver is set and the message name is
            // non-empty; otherwise a missing handler is ignored.
            if (requireReceiver && msgToSend != string.Empty)
            {
                objToSendTo.gameObject.SendMessage(msgToSend, colliderTag, SendMessageOptions.RequireReceiver);
                return;
            }
            objToSendTo.gameObject.SendMessage(msgToSend, colliderTag, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void OnCollisionEnter(Collision otherCollision)
    {
        colliderTag = otherCollision.collider.tag;
        if (otherCollision.collider.name == objName)
        {
            if (requireReceiver && msgToSend != string.Empty)
            {
                objToSendTo.gameObject.SendMessage(msgToSend, colliderTag, SendMessageOptions.RequireReceiver);
                return;
            }
            objToSendTo.gameObject.SendMessage(msgToSend, colliderTag, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void Main()
    {
    }

    internal virtual void InitializeInstance()
    {
        objName = "SomeObjectName";
        msgToSend = "EnableSomething";
        requireReceiver = true;
    }
}
