public enum RoomType
{
	WALL,
	FLOOR,
	CEILING,
	BANK
}
