/*
 * Declares 28 members, numbered implicitly from 0 in declaration order, so the last one is 27.
 */
using System;

namespace Zaltarex.Engagement.Screencast {
	public enum AndroidPermission2 {
		You,
		Should,
		Add,
		The,
		Android,
		Permissions,
		Plugin,
		If,
		Youd,
		Like,
		To,
		See,
		D,
		Actual,
		Values,
		Of,
		This,
		Enum,
		P1,
		P2,
		P3,
		P4,
		P5,
		P6,
		P7,
		P8,
		P9,
		P10
	}
}
