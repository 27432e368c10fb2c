/*
 * Lists ten icon sprite keys, numbered 0 to 9, used by SpriteInfo.
 */
namespace SeldaLor
{
	public enum SpriteName
	{
		IconGold,
		IconEmerald,
		IconGoldMini,
		IconEmeraldMini,
		IconAngleGold,
		IconAngleEmerald,
		IconDirectionUp,
		IconDirectionDown,
		IconNoPhoto,
		IconVIP
	}
}
