/*
 * Holds per-language tables of UI text keyed by shared identifiers, and resolves a key to display
 * text through a string extension method. The I18n class picks one table lazily on the first
 * lookup. It uses the stored user language, or English when that read throws a
 * NullReferenceException, and any later call to setLanguageResources swaps the table for every
 * lookup after it. A lookup tries the exact key first, then, when arguments are given, a plural
 * variant chosen from the first integer argument, and finally falls back to the key prefixed with
 * '#'. The chosen text always goes through string.Format with the caller's arguments, which fill
 * any '{0}' placeholder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace i18n {
	/// <summary>
	/// English table, also used by setLanguageResources for every language its switch does not
	/// name. Each language class exposes one public static dictionary under the same field name,
	/// and a key resolves only in tables that contain it; in any other table it comes back as '#'
	/// plus the key.
	/// </summary>
	class EN {

		/// <summary>
		/// Suffixes _zero, _one, _two, _few, _many and _other mark plural forms of one base key,
		/// but the __ method only ever reads _zero, _one and _many. Here "life" has only _one and
		/// _many, so "life".__(0) finds no _zero, falls to _one, and yields "0 life". Values
		/// containing {0} must be looked up with at least one argument, otherwise string.Format
		/// throws a FormatException.
		/// </summary>
		public static Dictionary<string, string> strings = new Dictionary<string, string>() {

			{"music", "Music"},
			{"sound", "Sound\neffects"},
			{"reset", "Reset"},
			{"contact", "Contact"},
			{"rate", "Rate !"},
			{"Inviter", "Invite\nfriends"},
			
			{"contact_email", "contact@support.example"},
			{"contact_subject", "Kiwi Clapas - Contact"},

			{"settings_title", "SETTINGS"},
			{"save_kiwi", "Save the kiwi for"},
			{"crushed", "Crushed!"},
			{"save_kiwi_test_zero", "Save the kiwi for"},
			{"save_kiwi_test_one", "Save the kiwi for"},
			{"save_kiwi_test_two", "Save the kiwis for"},
			{"save_kiwi_test_few", "Save the kiwis for"},
			{"save_kiwi_test_many", "Save the kiwis for"},
			{"save_kiwi_test_other", "Save the kiwis for"},
			{"lezard_alive","Lezard around!"},
			
			
			{"share_app_name" , "Try beating me on Kiwi Clapas!"},
			{"share_app_caption" , "Capture as many kiwis as you can!"},
			{"share_app_description" , "Climb through the levels and capture as many Kiwis as you can!"},
			{"share_score_name" , "I captured {0} kiwis! Think you can do better?"},
			{"share_score_description" , "It seems simple, well try to beat me!"},
			
			{"kiwi_captured_zero", "Kiwi"},
			{"kiwi_captured_one", "Kiwi"},
			{"kiwi_captured_two", "Kiwis"},
			{"kiwi_captured_few", "Kiwis"},
			{"kiwi_captured_many", "Kiwis"},
			{"kiwi_captured_other", "Kiwis"},
			{"captured_within_n_hit", "In less than {0} moves"},
			{"Hits", "Hits: "},
			{"giveup", "Give up"},
			
			{"store_title", "No more lives..."},
			{"life_one", "{0} life"},
			{"life_many", "{0} lives"},
			{"thank_for_purchase", "Thank you for saving our lives!!\nHere we go again!"},
			{"networkMsg", "Network connexion is required to do in app purchases."},
			{"game_over", "GAME OVER"},
			{"share_score", "Share your score!"},
			{"best", "High score:"},
			{"score", "Score:"},
			{"score_int", "Score: {0}"},
			{"best_int", "High score: {0}"},
			{"present_happy_title", "Happy Kiwi"},
			{"present_happy_tag", "\"Rolling, that's his thing!\""},
			{"present_crazy_title", "Crazy Kiwi"},
			{"present_crazy_tag", "\"He's lost his mind!\""},
			{"present_sleepy_title", "Sleeper Kiwi"},
			{"present_sleepy_tag", "\"He can sleep up to 20 hours a day!\""},
			{"present_stalker_title", "Stalker Kiwi"},
			{"present_stalker_tag", "\"She wants love with a capital L!\""},
			{"loading", "Loading..."},
			{"present_lezard_title", "Lezard Kiwi"},
			{"present_lezard_tag", "\"DO NOT save him!\""},

			// Tutorial
			{"tuto_1", "Hey! Let's see how to create a clapas wall!"},
			{"tuto_2", "2 taps only!"},
			{"tuto_3", "It's your turn now! Tap the two highlighted clapas."},
			{"tuto_4", "Great! You've built your first clapas wall!"},
			{"tuto_5", "Build walls until the kiwi is captured."},
			{"tuto_6", "Congrats, you're ready to play!"},
			
			// Congrats
			{"congrats_1", "Not bad! Already more challenging isn't it?"},
			{"congrats_2", "Well done! Your're already a good player, keep playing to become one of the best!"},
			{"congrats_3", "GREAT! Many players have lost by now, nothing's going to stop you!"},
			{"congrats_4", "AWESOME!! With an incredible style, you're mastering the clapas! But some players have done a better score yet…"},
			{"congrats_5", "A.M.A.Z.I.N.G! You're one of the best players! And it's just the beggining!!"},
			{"congrats_6", "WTF !!! Nobody's actually seen this message except for the developers. You're the new \"King of Clapas\"!"},
			{"new_best_score", "NEW\nHIGH SCORE!"},
			{"confirm", "Are you sure\nyou want to leave this game?"},
			{"confirm_reset", "Your progress will be lost."},
			{"pause", "Pause"},
			{"share_app", "Share with your friends"}

		};		

	}
	
	
	
	/// <summary>
	/// French table, selected when setLanguageResources receives SystemLanguage.French.
	/// </summary>
	class FR {
		
		/// <summary>
		/// Embedded "\n" sequences in values are real line breaks in the returned string, so the
		/// displayed text wraps exactly there.
		/// </summary>
		public static Dictionary<string, string> strings = new Dictionary<string, string>() {
			
			{"music", "Musique"},
			{"sound", "Effets"},
			{"reset", "Remettre à zéro"},
			{"contact", "Contact"},
			{"rate", "Notez\nl'application !"},
			{"Inviter", "Invitez\ndes amis"},
			
			{"contact_email", "contact@support.example"},
			{"contact_subject", "Kiwi Clapas - Contact FR"},

			{"settings_title", "PARAMÈTRES"},
			{"save_kiwi", "Sauver le kiwi pour"},
			{"crushed", "Écrasé !"},
			{"save_kiwi_test_zero", "Sauver le kiwi pour"},
			{"save_kiwi_test_one", "Sauver le kiwi pour"},
			{"save_kiwi_test_two", "Sauver les kiwis pour"},
			{"save_kiwi_test_few", "Sauver les kiwis pour"},
			{"save_kiwi_test_many", "Sauver les kiwis pour"},
			{"save_kiwi_test_other", "Sauver le kiwi pour"},
			{"lezard_alive","Il y a un lézard !"},
			
			
			{"share_app_name" , "Viens me battre à Kiwi Clapas !"},
			{"share_app_caption" , "Sauve autant de Kiwis que tu peux !"},
			{"share_app_description" , "Viens sauver autant de Kiwis que tu en es capable !"},
			{"share_score_name" , "J'ai sauvé {0} kiwis, tu penses que tu peux faire mieux ?"},
			{"share_score_description" , "Ca semble simple, alors essaye de me battre!"},
			
			{"kiwi_captured_zero", "Kiwi"},
			{"kiwi_captured_one", "Kiwi"},
			{"kiwi_captured_two", "Kiwis"},
			{"kiwi_captured_few", "Kiwis"},
			{"kiwi_captured_many", "Kiwis"},
			{"kiwi_captured_other", "Kiwis"},
			{"captured_within_n_hit", "En moins de {0} coups"},
			{"Hits", "Coups: "},
			{"giveup", "Abandonner"},
			
			{"store_title", "Manque de vies"},
			{"life_one", "{0} vie"},
			{"life_many", "{0} vies"},
			{"thank_for_purchase", "Merci de nous avoir sauvé la vie !! On recommence ?"},
			{"networkMsg", "Veuillez vérifier votre connexion internet pour pouvoir effectuer un achat."},
			{"game_over", "GAME OVER"},
			{"share_score", "Partage ton record !"},
			{"best", "Record:"},
			{"score", "Score:"},
			{"score_int", "Score: {0}"},
			{"best_int", "Record: {0}"},
			{"present_happy_title", "Le kiwi happy"},
			{"present_happy_tag", "\"Rouler, c'est sa passion !\""},
			{"present_crazy_title", "Le kiwi crazy"},
			{"present_crazy_tag", "\"Il a perdu la tête !\""},
			{"present_sleepy_title", "Le kiwi sleeper"},
			{"present_sleepy_tag", "\"Il dort 20h par jour!\""},
			{"present_stalker_title", "Le kiwi stalker"},
			{"present_stalker_tag", "\"Elle cherche le grand amour !\""},
			{"loading", "Chargement..."},
			{"present_lezard_title", "Le kiwi Lezard"},
			{"present_lezard_tag", "\"Ne le sauvez surtout pas!\""},
			
			// Tutorial
			{"tuto_1", "Hey! Voyons comment créer un mur de clapas!"},
			{"tuto_2", "Il suffit de 2 touches!"},
			{"tuto_3", "C'est à ton tour! Tape sur les deux clapas indiqués."},
			{"tuto_4", "Bravo! Tu as construit ton premier mur!"},
			{"tuto_5", "Continue pour capturer ce kiwi!"},
			{"tuto_6", "Bien joué! Es-tu prêt pour le jeu?"},
			
			// Congrats
			{"congrats_1", "Pas mal! Ca commence à être intéressant, c'est déjà moins facile!"},
			{"congrats_2", "Bien joué !! Vous faites déjà partie des  bons joueurs, continuez pour être dans les meilleurs!"},
			{"congrats_3", "BRAVO ! Beaucoup de joueurs ont perdu avant vous, jusqu'où irez-vous?"},
			{"congrats_4", "INCROYABLE !! Et quelle technique, vous maîtrisez les Clapas! Mais certains ont fait encore mieux…"},
			{"congrats_5", "E.X.C.E.P.T.I.O.N.N.E.L ! Vous êtes parmi les meilleurs! Et ce n'est pas fini!!"},
			{"congrats_6", "WTF !!! A part les développeurs du jeu personne ne voit ce message normalement. Tu es sacré « KING OF CLAPAS »"},
			{"new_best_score", "NOUVEAU\nRECORD !"},
			{"confirm", "Êtes-vous sûr de \nvouloir quitter cette partie?"},
			{"confirm_reset", "Votre progression\nsera remise à zéro."},
			{"pause", "Pause"},
			{"share_app", "Recommande à tes amis"}

		};		
		
	}
	
	
	
	/// <summary>
	/// Japanese table, selected for SystemLanguage.Japanese. Unlike the English and French tables
	/// it defines all six life_ forms, so "life".__(0) resolves to life_zero instead of falling
	/// back to life_one.
	/// </summary>
	class JA {
		
		/// <summary>
		/// Every kiwi_captured variant here holds the same text, so the count passed to the lookup
		/// picks a different key but never changes the output.
		/// </summary>
		public static Dictionary<string, string> strings = new Dictionary<string, string>() {
			
			{"music", "音楽"},
			{"sound", "効果音"},
			{"reset", "リセット"},
			{"contact", "お問い合わせ"},
			{"rate", "アプリを評価する！"},
			{"Inviter", "友だちを誘う"},
			
			{"contact_email", "contact@support.example"},
			{"contact_subject", "Kiwi Clapas - 問い合わせJP"},

			{"settings_title", "オプション"},
			{"save_kiwi", "キウイを助ける！"},
			{"crushed", "ぐしゃっ！"},
			{"save_kiwi_test_zero", "キウイを助ける！"},
			{"save_kiwi_test_one", "キウイを助ける！"},
			{"save_kiwi_test_two", "キウイを助ける！"},
			{"save_kiwi_test_few", "キウイを助ける！"},
			{"save_kiwi_test_many", "キウイを助ける！"},
			{"save_kiwi_test_other", "キウイを助ける！"},
			{"lezard_alive","とかげがいる！"},
			
			
			{"share_app_name" , "Kiwi Clapasで勝負しよう！"},
			{"share_app_caption" , "できるだけ沢山のキウイを助けて！"},
			{"share_app_description" , "できるだけ沢山のキウイを助けに来て！"},
			{"share_score_name" , "{0}キウイ助けたよ！これより沢山のキウイを助けられるかな？"},
			{"share_score_description" , "簡単そう？じゃあ、この記録を超えられるか試してみて！"},
			
			{"kiwi_captured_zero", "Kiwi"},
			{"kiwi_captured_one", "Kiwi"},
			{"kiwi_captured_two", "Kiwi"},
			{"kiwi_captured_few", "Kiwi"},
			{"kiwi_captured_many", "Kiwi"},
			{"kiwi_captured_other", "Kiwi"},
			{"captured_within_n_hit", "クラパスショット: {0}回未満"},
			{"Hits", "ショット回数： "},
			{"giveup", "ギブアップする"},
			
			{"store_title", "ライフ不足だよ…"},
			{"life_zero", "{0} ライフ"},
			{"life_one", "{0} ライフ"},
			{"life_two", "{0} ライフ"},
			{"life_few", "{0} ライフ"},
			{"life_many", "{0} ライフ"},
			{"life_other", "{0} ライフ"},
			{"thank_for_purchase", "助けてくれてありがとう！\nさあ、ゲームをつづけるよ！"},
			{"networkMsg", "アイテム購入にはインターネット\n接続が必要です。電波の良い\nところで再度お試しください。"},
			
			{"game_over", "GAME OVER"},
			{"share_score", "スコアをシェアしよう！"},
			{"best", "ベスト:\u3000"},
			{"score", "スコア："},
			{"score_int", "スコア: {0}"},
			{"best_int", "ベスト: {0}"},
			
			{"present_happy_title", "ハッピーキウイ"},
			{"present_happy_tag", "コロコロ転がりまくり！"},
			{"present_crazy_title", "おかしいキウイ"},
			{"present_crazy_tag", "ちょっとコワれてる"},
			{"present_sleepy_title", "いねむりキウイ"},
			{"present_sleepy_tag", "20時間寝るのが日課！"},
			{"present_stalker_title", "おっかけキウイ"},
			{"present_stalker_tag", "真実の愛はどこ？"},
			{"loading", "読み込み中…"},
			{"present_lezard_title", "とかげキウイ"},
			{"present_lezard_tag", "助けちゃダメ。絶対。"},
			
			// Tutorial
			{"tuto_1", "クラパス壁の作り方を\n見てみよう！"},
			{"tuto_2", "とっても簡単、\n2か所タップするだけ！"},
			{"tuto_3", "こんどは君の番！\nクラパス岩2つを\nタップしてみよう。"},
			{"tuto_4", "ほら、\nクラパス壁ができた！"},
			{"tuto_5", "もっと壁を作って、\nキウイを囲っちゃおう！"},
			{"tuto_6", "キウイを囲めたよ！\nゲームにチャレンジ\nしてみよう！"},
			
			// Congrats
			{"congrats_1", "グッジョブ！\nゲームはこれからが本番！\nだんだん難しくなるけど\n準備はいい？"},
			{"congrats_2", "なかなかやるね！\nこの調子でつづけて、\n達人プレイヤーになろう！"},
			{"congrats_3", "スゴイ！！\nほとんどのプレイヤーが\nここまでたどり着けないのに！\nどこまで行けるかな？"},
			{"congrats_4", "なんというテクニック！\nクラパス使いをマスターしたね！\nでも、まだ上には上が\nいるのだ！"},
			{"congrats_5", "ファンタスティーーック！！\n達人プレイヤーに仲間入りっ！\nでも、まだここで終われない！"},
			{"congrats_6", "ファッ！？\n開発者しか目にするはずの無い\nこのメッセージを見られるなんて！！\n君は「キングオブクラパス」だ！！"},
			{"new_best_score", "新記録！\nベストスコア"},
			{"confirm", "プレイ中のゲームを\n終了しますか？"},
			{"confirm_reset", "ゲーム進行状況を\nリセットしますか？"},
			{"pause", "ポーズ"},
			{"share_app", "友だちにすすめる"}
		};		
		
	}
	
	/// <summary>
	/// German table, selected for SystemLanguage.German. All six life_ forms hold the same text, so
	/// for "life" the count only changes the number formatted into {0}.
	/// </summary>
	class DE {
		
		public static Dictionary<string, string> strings = new Dictionary<string, string>() {
			
			{"music", "Musik"},
			{"sound", "Soundeffekte"},
			{"reset", "Zurücksetzen"},
			{"contact", "Kontakt"},
			{"rate", "Bewerten!"},
			{"Inviter", "Freunde\neinladen"},
			
			{"contact_email", "contact@support.example"},
			{"contact_subject", "Kiwi Clapas - Kontakt"},

			{"settings_title", "EINSTELLUNGEN"},
			{"save_kiwi", "Rette den Kiwi für"},
			{"crushed", "Zerquetscht!"},
			{"save_kiwi_test_zero", "Rette den Kiwi für"},
			{"save_kiwi_test_one", "Rette den Kiwi für"},
			{"save_kiwi_test_two", "Rette die Kiwis für"},
			{"save_kiwi_test_few", "Rette die Kiwis für"},
			{"save_kiwi_test_many", "Rette die Kiwis für"},
			{"save_kiwi_test_other", "Rette die Kiwis für"},
			{"lezard_alive","Eidechsenalarm!"},
			
			
			{"share_app_name" , "Versuche, mich bei Kiwi Clapas zu schlagen!"},
			{"share_app_caption" , "Fange so viele Kiwis wie du kannst!"},
			{"share_app_description" , "Klettere durch die Level und rette so viele Kiwis wie möglich!"},
			{"share_score_name" , "Ich habe {0} Kiwis gerettet! Wie viele kannst duretten?"},
			{"share_score_description" , "Es scheint einfach? Dann versuche, mich zu schlagen!"},
			
			{"kiwi_captured_zero", "Kiwi"},
			{"kiwi_captured_one", "Kiwi"},
			{"kiwi_captured_two", "Kiwis"},
			{"kiwi_captured_few", "Kiwis"},
			{"kiwi_captured_many", "Kiwis"},
			{"kiwi_captured_other", "Kiwis"},
			{"captured_within_n_hit", "Mit weniger als {0} Bewegungen"},
			{"Hits", "Treffer:"},
			{"giveup", "Aufgeben"},
			
			{"store_title", "Keine Leben übrig ..."},
			{"life_zero", "{0} Leben"},
			{"life_one", "{0} Leben"},
			{"life_two", "{0} Leben"},
			{"life_few", "{0} Leben"},
			{"life_many", "{0} Leben"},
			{"life_other", "{0} Leben"},
			{"thank_for_purchase", "Danke, dass du unsere Leben gerettet hast!! Weiter gehts!"},
			{"networkMsg", "Für In App Käufe wird eine Internetverbindung benötigt. "},
			{"game_over", "GAME OVER"},
			{"share_score", "Teilen Sie Ihren Rekord mit!"},
			{"best", "Rekord:"},
			{"score", "Score:"},
			{"score_int", "Score: {0}"},
			{"best_int", "Rekord: {0}"},
			{"present_happy_title", "Der glückliche Kiwi"},
			{"present_happy_tag", "\"Rollen, das mag er!\""},
			{"present_crazy_title", "Der verrückte Kiwi"},
			{"present_crazy_tag", "\"Er ist verrückt geworden!\""},
			{"present_sleepy_title", "Der Schlaf-Kiwi"},
			{"present_sleepy_tag", "\"Er kann bis zu 20h pro Tag schlafen!\""},
			{"present_stalker_title", "Der Stalker-Kiwi"},
			{"present_stalker_tag", "\"Sie sucht die ganz große Liebe!\""},
			{"loading", "Laden..."},
			{"present_lezard_title", "Der Eidechsen-Kiwi"},
			{"present_lezard_tag", "\"Nicht zu retten!\""},
			
			// Tutorial
			{"tuto_1", "Hallo! Mal sehen, wie du eine Clapas-Wand baust!"},
			{"tuto_2", "Nur 2 Mal tippen!"},
			{"tuto_3", "Du bist an der Reihe! Tippe auf die zwei markierten Clapas."},
			{"tuto_4", "Toll! Du hast deine erste Clapas-Wand gebaut!"},
			{"tuto_5", "Baue Wände, bis die Kiwi gefangen wurde."},
			{"tuto_6", "Glückwunsch, du kannst jetzt spielen!"},
			
			// Congrats
			{"congrats_1", "Nicht schlecht! Jetzt ist es schon nicht mehr so einfach, es wird interessanter!"},
			{"congrats_2", "Gut gemacht! Sie sind bereits unter den guten Spielern, machen Sie weiter, um zu den Besten zu gehören!"},
			{"congrats_3", "BRAVO! Viele Spieler haben vor Ihnen aufgegeben, bis wohin gehen Sie? "},
			{"congrats_4", "UNGLAUBLICH! Mit viel Fingerspitzengefühl haben Sie die Clapas im Griff! Aber einige Spieler sind immer noch besser..."},
			{"congrats_5", "WUNDERBAR! Sie sind unter den besten Spielern! Und es ist noch kein Ende in Sicht..."},
			{"congrats_6", "WTF?!? Abgesehen von den Spielentwicklern sieht niemand diese Nachricht. Du bist König derClapas!"},
			{"new_best_score", "NEU\nRekord!"},
			{"confirm", "Sind Sie sicher,\ndass Sie diese Partie\nabbrechen wollen?"},
			{"confirm_reset", "Ihr Fortschritt wird\nverloren gehen. "},
			{"pause", "Pause"},
			{"share_app", "Share with your friends"}

		};		
		
	}
	
	
	
	/// <summary>
	/// Spanish table, selected for SystemLanguage.Spanish. Trace for "life".__(2): there is no
	/// plain "life" key, life_zero exists, and the count 2 is above 1 with life_many present, so
	/// the result is "2 vidas".
	/// </summary>
	class ES {
		
		public static Dictionary<string, string> strings = new Dictionary<string, string>() {
			
			{"music", "Música"},
			{"sound", "Efectos\nde sonido"},
			{"reset", "Reiniciar"},
			{"contact", "Contactar"},
			{"rate", "Puntuar"},
			{"Inviter", "Invitar\na amigos"},
			
			{"contact_email", "contact@support.example"},
			{"contact_subject", "Kiwi Clapas - Contacto"},

			{"settings_title", "AJUSTES"},
			{"save_kiwi", "Salva al kiwi por"},
			{"crushed", "¡Aplastado!"},
			{"save_kiwi_test_zero", "Salva al kiwi por"},
			{"save_kiwi_test_one", "Salva al kiwi por"},
			{"save_kiwi_test_two", "Salva al kiwi por"},
			{"save_kiwi_test_few", "Salva al kiwi por"},
			{"save_kiwi_test_many", "Salva al kiwi por"},
			{"save_kiwi_test_other", "Salva al kiwi por"},
			{"lezard_alive","¡Lagarto en las proximidades!"},
			
			
			{"share_app_name" , "¡Intenta ganarme en Kiwi Clapas!"},
			{"share_app_caption" , "¡Captura tantos kiwis como puedas!"},
			{"share_app_description" , "¡Avanza por los niveles y captura tantos kiwis como puedas!"},
			{"share_score_name" , "¡He capturado {0} kiwis! ¿Crees que puedes superarlo?"},
			{"share_score_description" , "Parece fácil, así que ¡inténtalo!"},
			
			{"kiwi_captured_zero", "Kiwi"},
			{"kiwi_captured_one", "Kiwi"},
			{"kiwi_captured_two", "Kiwis"},
			{"kiwi_captured_few", "Kiwis"},
			{"kiwi_captured_many", "Kiwis"},
			{"kiwi_captured_other", "Kiwis"},
			{"captured_within_n_hit", "En menos de {0} movimientos"},
			{"Hits", "Golpes:"},
			{"giveup", "Rendirse"},
			
			{"store_title", "No quedan vidas..."},
			{"life_zero", "{0} vida"},
			{"life_one", "{0} vida"},
			{"life_two", "{0} vidas"},
			{"life_few", "{0} vidas"},
			{"life_many", "{0} vidas"},
			{"life_other", "{0} vidas"},
			{"thank_for_purchase", "¡Gracias por salvarnos la vida! ¡Allá vamos de nuevo!"},
			{"networkMsg", "Se necesita conexión de red para realizar compras dentro de la aplicación."},
			{"game_over", "JUEGO TERMINADO"},
			{"share_score", "¡Comparte tu puntuación!"},
			{"best", "Récord:"},
			{"score", "Puntuación:"},
			{"score_int", "Puntuación: {0}"},
			{"best_int", "Récord: {0}"},
			{"present_happy_title", "Kiwi Feliz"},
			{"present_happy_tag", "¡Dar vueltas, eso es lo que hace!"},
			{"present_crazy_title", "Kiwi Chalado"},
			{"present_crazy_tag", "¡Ha perdido la chaveta!"},
			{"present_sleepy_title", "Kiwi Dormilón"},
			{"present_sleepy_tag", "¡Puede dormir hasta 20 horas al día!"},
			{"present_stalker_title", "Kiwi Acechador"},
			{"present_stalker_tag", "¡Quiere amor con A mayúscula!"},
			{"loading", "Cargando..."},
			{"present_lezard_title", "Lagarto de los kiwis"},
			{"present_lezard_tag", "¡NO SALVARLO!"},
			
			// Tutorial
			{"tuto_1", "¡Eh! ¡Veamos cómo crear un muro de clapas!"},
			{"tuto_2", "¡Solo 2 toques!"},
			{"tuto_3", "¡Ahora es tu turno! Toca las dos clapas resaltadas."},
			{"tuto_4", "¡Genial! ¡Has construido tu primer muro de clapas!"},
			{"tuto_5", "Construye muros hasta capturar al kiwi."},
			{"tuto_6", "Enhorabuena, ¡estás preparado para jugar!"},
			
			// Congrats
			{"congrats_1", "¡No está mal! Ya es más desafiante, ¿verdad?"},
			{"congrats_2", "¡Bien hecho! Ya eres un buen jugador, ¡sigue jugando para convertirte en uno de los mejores!"},
			{"congrats_3", "¡GENIAL! Muchos jugadores han perdido antes de llegar aquí, ¡nada puede detenerte!"},
			{"congrats_4", "¡FANTÁSTICO! ¡Estás dominando las clapas con un estilo increíble! Pero algunos jugadores han conseguido una puntuación incluso mejor..."},
			{"congrats_5", "¡I.N.C.R.E.Í.B.L.E! ¡Eres uno de los mejores jugadores! ¡Y esto solo es el comienzo!"},
			{"congrats_6", "¡QUÉ COÑ...! Nadie ha visto este mensaje excepto los desarrolladores. ¡Eres el nuevo \"Rey de Clapas\"!"},
			{"new_best_score", "¡NUEVA RECORD!"},
			{"confirm", "¿Salir del juego?"},
			{"confirm_reset", "Se perderán\ntus progresos."},
			{"pause", "Pausa"},
			{"share_app", "Recomendar Kiwi Clapas"}

		};		
		
	}
	
	/// <summary>
	/// Static holder of the active table and the lookup extension method; every caller shares the
	/// one table chosen here.
	/// </summary>
	internal static class I18n {
		
		/// <summary>
		/// Records only the language read during lazy initialization. setLanguageResources takes
		/// its own parameter of the same name, so explicit calls to it leave this field unchanged.
		/// </summary>
		private static SystemLanguage lg;

		/// <summary>
		/// Active table. It references one of the static language dictionaries rather than a copy,
		/// so any change made to that dictionary is visible in every lookup.
		/// </summary>
		private static Dictionary<string, string> _rsx;

		/// <summary>
		/// Every read in this class goes through this property, so the first lookup triggers
		/// initialization if no language was set beforehand.
		/// </summary>
		private static Dictionary<string, string> Resources {
			get {
				// Null until the first read or the first setLanguageResources call, which lets an
				// explicit language choice made before any lookup skip reading the user language.
				if (_rsx == null)
				{ 
					// Only NullReferenceException is caught, so a missing user data instance falls
					// back to English while any other exception from the read propagates to the
					// caller of the lookup.
					try {
						lg = UserData.instance.Language;
					} catch(NullReferenceException) {
						lg = SystemLanguage.English;
					}
					// Assigns through the setter, so _rsx is non-null afterwards and this block
					// runs once unless the table is later set to null.
					setLanguageResources(lg);
				}
				return _rsx;
			}
			// Replaces the table unconditionally. Assigning null makes the next read run lazy
			// initialization again from the stored user language.
			set {
				_rsx = value;
			}
		}
		
		/// <summary>
		/// Maps a language to one table. It can be called at any time, and the new table applies to
		/// every later lookup, including text already requested again by callers.
		/// </summary>
		public static void setLanguageResources(SystemLanguage lg) {
			switch (lg) {
			case SystemLanguage.English:
				Resources = EN.strings;
				break;
			case SystemLanguage.French:
				Resources = FR.strings;
				break;
			case SystemLanguage.Japanese:
				Resources = JA.strings;
				break;
			case SystemLanguage.German:
				Resources = DE.strings;
				break;
			case SystemLanguage.Portuguese:
				Resources = PT.strings;
				break;
			case SystemLanguage.Spanish:
				Resources = ES.strings;
				break;
			// Every SystemLanguage not named above, for example Italian, gets the English table,
			// so lookups never run against a null table after this call.
			default:
				Resources = EN.strings;
				break;
			}
		}

		/// <summary>
		/// Extension method on string, used as "score_int".__(42), which yields "Score: 42" with
		/// the English table. When no arguments are passed, args is an empty array, so the plural
		/// path is skipped.
		/// </summary>
		public static string __(this string key, params object[] args) {
			// Default when nothing below matches; the '#' prefix makes an unresolved key visible
			// in the UI.
			string val = "#" + key;
			
			// An exact key wins even when arguments are given, so "score_int" with 42 uses "Score:
			// {0}" directly and never looks at plural variants.
			if (Resources.ContainsKey(key)) {
				val = Resources[key];
			} else if (args.Length > 0) {
				if (Resources.ContainsKey(key + "_zero") ||
					Resources.ContainsKey(key + "_one")) {
					int count;
					// Scans the arguments in order until one unboxes to int; that one alone
					// decides the form. An argument that is not a boxed int, such as a long, a
					// string or null, throws on the cast, is ignored by the catch, and the scan
					// moves on. If none unbox, val stays '#' plus the key.
					foreach (object nb in args) {
						try {
							count = (int)nb;
							// Trace with the English table: "kiwi_captured".__(3) has no plain
							// key, kiwi_captured_zero exists, and 3 > 1 with kiwi_captured_many
							// present, so val becomes "Kiwis". A count of 1 or a negative count
							// reaches the _one branch.
							if(count > 1 && Resources.ContainsKey(key + "_many")) {
								val = Resources[key + "_many"];
							} else if(count == 0 && Resources.ContainsKey(key + "_zero")) {
								val = Resources[key + "_zero"];
							} else {
								// If a table has _zero but no _one, this indexing throws
								// KeyNotFoundException. The catch swallows it and the scan
								// continues with the next argument, so val keeps its earlier value
								// unless a later argument succeeds.
								val = Resources[key + "_one"];
							}
							// Reached only after an assignment succeeded, so the first argument
							// that both unboxes and resolves to a present key fixes the result.
							break;
						} catch (Exception) {
							//no action
						}						
					}
				}
			}			
			// Extra arguments are ignored by string.Format, so "Kiwis" formatted with 3 stays
			// "Kiwis". The '#' fallback is formatted too, so braces in an unknown key are parsed
			// as placeholders.
			return string.Format(val, args);
		}

	}

}
