using UnityEngine;
using static Mahjong.GameModels;
using Renvarix;

/// <summary>
/// Toggle bound to PlayerInfo.soundOn, kept in step with other sound toggles through CHANGE_SOUND.
/// </summary>
public class SoundToggle : ToggleButton {

	protected override void OnInit() {
		// The state is set before base.OnInit so the first draw shows the stored setting.
		activated = PlayerInfo.soundOn;
		
		base.OnInit ();
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_SOUND, OnChangeProperty);
	}
	
	private void OnChangeProperty(BaseEvent evt){
		activated = PlayerInfo.soundOn;
	}
	
	protected override void OnClick() {
		base.OnClick ();
		
		//Desativa o ouvinte de evento para nao entrar em loop
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_SOUND, OnChangeProperty);
		
		//Muda o valor da opção e notifica o resto da interface que pode ser necessario atualizar
		PlayerInfo.soundOn = !PlayerInfo.soundOn;
		// Listeners read PlayerInfo.soundOn when this fires, so the value must change first.
		EventDispatcher.Instance.dispatchEvent(UIEvent.CHANGE_SOUND);
		
		//Reativa o ouvinte de evento
		EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_SOUND, OnChangeProperty);
	}	

	void OnDestroy()
	{
		EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_SOUND, OnChangeProperty);
	}
}
