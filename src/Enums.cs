/*
 * Declares enums for touch modes, click phases and brick states.
 */
using UnityEngine;

public enum TouchMode{None, Drag, Rotate, Switcher}
internal enum ClickState {None, Began, Moved, Ended};

public enum BrickType{Normal, Fall, Destroyed}
