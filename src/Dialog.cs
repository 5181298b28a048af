/*
 * Holds one parsed dialogue line: its text, speaker name, expression, animation trigger and
 * auto-advance delay, plus flags for last line, skippable, closed mouth and voice.
 */
using UnityEngine;

public class Dialog
{
	
	public bool _last;
	public int _launchAnim;
	public string _content;
	public string _cible;
	public int _expression;
	public float _timeEnd;
	public bool _pass;
	public bool _mouthClosed;

    public bool _sound;

	public Dialog(string content = "", string cible = "", int expression = 0, int launchAnim = 0, int last = 0, float timeEnd = 0, int pass = 0, bool mouthclosed = false, bool sound = true){
		_content = content;
		_cible = cible;
		_expression = expression;
		_launchAnim = launchAnim;
		if(last == 0)
			_last = false;
		else
			_last = true;

		// This is the reverse of last: pass 0 lets input skip the line, and any other value blocks
		// input.
		if(pass == 0)
			_pass = true;
		else
			_pass = false;

		_timeEnd = timeEnd;

		_mouthClosed = mouthclosed;

        _sound = sound;
	}

	public void GetInfoDialog(){
		Debug.Log("Salut, je suis un dialogue ! Mon content est "+_content+", ma cible est "+_cible+", l'expression sera la num "+_expression+", je suis le dernier ? "+_last+" et je lance une anim ? "+_launchAnim);
	}
}
