/*
 * Declares two login callback signatures, one with no parameters and one that takes a string.
 */
using UnityEngine;

public delegate void LoginAction();
public delegate void LoginActionWithString(string s);
