/// <summary>
/// Texts of the title and play screens. DEF_TEXT_MODE is indexed by Game.MODE_ value.
/// </summary>
class Config
{
	public const string		DEF_TEXT_QUIT = 	"Quit the game?";
	public static string[]	DEF_TEXT_MODE = 	{"Beginner", "Easy", "Normal", "Hard"};
	public const string		DEF_TEXT_SOLVED = 	"Solved";
	public const string		DEF_TEXT_ENDGAME = 	"Solved!\nPlay a new board?";
}
