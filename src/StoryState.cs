/*
 * Base for one story step: pivot is shown on Enter and hidden on Initialize, Exit and Destroy;
 * subclasses supply Logic and may override Update.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public abstract class StoryState
{
    public GameObject pivot;

    public virtual void Initialize()
    {
        this.pivot.SetActive(false);
    }

    public virtual void Destroy()
    {
        this.pivot.SetActive(false);
    }

    public virtual void Enter()
    {
        this.pivot.SetActive(true);
    }

    public virtual void Update()
    {
    }

    public virtual void Exit()
    {
        this.pivot.SetActive(false);
    }

    public abstract IEnumerator Logic();
}
