using UnityEngine;
using static Mahjong.GameModels;
using Renvarix;

/// <summary>
/// Toggle bound to PlayerInfo.musicOn, kept in step with other music toggles through CHANGE_MUSIC.
/// </summary>
public class MusicToggle : ToggleButton {

	protected override void OnInit() {
		// The state is set before base.OnInit so the first draw shows the stored setting.
		activated = PlayerInfo.musicOn;
		
		base.OnInit ();
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_MUSIC, OnChangeProperty);
	}
	
	private void OnChangeProperty(BaseEvent evt){
		activated = PlayerInfo.musicOn;
	}
	
	protected override void OnClick() {
		base.OnClick ();
		
		//Desativa o ouvinte de evento para nao entrar em loop
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_MUSIC, OnChangeProperty);
		
		//Muda o valor da opção e notifica o resto da interface que pode ser necessario atualizar
		PlayerInfo.musicOn = !PlayerInfo.musicOn;
		// Other toggles and listeners read PlayerInfo.musicOn when this event fires, so the value
		// must change before the dispatch.
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_MUSIC);
		
		//Reativa o ouvinte de evento
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_MUSIC, OnChangeProperty);
	}

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_MUSIC, OnChangeProperty);
	}
}
