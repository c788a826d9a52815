namespace Product
{
	/// <summary>Whether a gun's picture is drawn over the hero blob or under it.</summary>
	public enum GunAttachmentPosition
	{
		WeaponOver,
		WeaponUnder
	}
}
