/*
 * Component whose Start, OnDestroy, OnEnable and OnDisable hooks are empty, and whose Awake throws
 * InvalidOperationException naming the game object.
 */
using System;
using UnityEngine;

namespace Zaltarex
{
  public class DebugEnableDisable : MonoBehaviour
  {
    protected void Awake()
    {
      throw new InvalidOperationException("DebugEnableDisable on " + name + " at RELEASE!");
    }

    protected void Start()
    {
    }

    protected void OnDestroy()
    {
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }
  }
}
