using System;
using System.Security.Cryptography;
using UnityEngine;

public class CryptoRandom : RandomNumberGenerator {
	private static RandomNumberGenerator r;

	public CryptoRandom() {
		r = RandomNumberGenerator.Create();
	}

	public override void GetNonZeroBytes(byte[] data) {
		r.GetNonZeroBytes(data);
	}

	public override void GetBytes(byte[] buffer)  { 
		r.GetBytes(buffer);
	}

	/// <summary>
	/// Returns a value from 0 up to 1, 1 excluded.
	/// </summary>
	public double NextDouble() {
		byte[] b = new byte[4];
		r.GetBytes(b);
		return (double)BitConverter.ToUInt32(b, 0) / ((double)uint.MaxValue + 1);
	}

	public int Next(int minValue, int maxValue) {
		// Scales by (maxValue - minValue) and rounds down: Next(0, 10) gives 0..9, each as often.
		return (int)(NextDouble() * (maxValue - minValue)) + minValue;
	}

	public int Next() {
		return this.Next(0, Int32.MaxValue);
	}

	public int Next(int maxValue) {
		return this.Next(0, maxValue);
	}
}
