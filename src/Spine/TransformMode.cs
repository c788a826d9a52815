/*
 * Flags enum whose members combine bits 1, 2 and 4: OnlyTranslation is 7 and NoScaleOrReflection
 * is 6.
 */
using System;

namespace Spine {
	[Flags]
	public enum TransformMode {
		Normal					= 0,
		OnlyTranslation 		= 0 | 4 | 2 | 1,
		NoRotationOrReflection 	= 0 | 1,
		NoScale 				= 0 | 2,
		NoScaleOrReflection 	= 0 | 4 | 2
	}
}
