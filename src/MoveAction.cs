//One run or jump of the hero
public class MoveAction
{
	//moveForward, jumpForward, moveLeft or jumpLeft
	public string type;
	
	//0 forward, 1 left
	public int direction;
	
	//Blocks passed by the action
	public int blocks;
}
