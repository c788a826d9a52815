/*
 * Internal enum of 15 timeline kinds, numbered 0 (Rotate) to 14 (TwoColor).
 */
namespace Spine {
	enum TimelineType {
		Rotate, Translate, Scale, Shear, Attachment, Color, Deform, Event, DrawOrder, IkConstraint, 
		TransformConstraint, PathConstraintPosition, PathConstraintSpacing, PathConstraintMix, TwoColor
	}
}
