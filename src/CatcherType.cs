public enum CatcherType
{
	Dad,
	Mom,
	Brother,
	Sister,
	Papy,
	Granny,
	Swat
}
