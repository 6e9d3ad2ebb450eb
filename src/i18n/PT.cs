/*
 * Supplies the Portuguese translations as one static dictionary whose keys are shared with the
 * other language classes. It covers settings, scoring, store, tutorial, character and
 * congratulation texts. Text is fetched by key; plural forms are stored under separate suffixed
 * keys, and numbers fill {0} placeholders.
 */
using System.Collections.Generic;

namespace i18n
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly; the RU class has the
    /// same shape, with one static strings map.
    /// </summary>
    class PT
    {
        /// <summary>
        /// Keys are case-sensitive under the default comparer, so "Inviter" and "Hits" must be
        /// looked up with exactly that casing, and reading an absent key through the indexer throws
        /// KeyNotFoundException. Because the collection initializer calls Add, a duplicate key
        /// would throw while the static field is being initialized, which makes the class unusable.
        /// Keys ending in _zero, _one, _two, _few, _many and _other follow the plural categories;
        /// here zero and one both use the singular. Entries that contain {0} are format strings
        /// that expect one argument, and "confirm" includes a line break.
        /// </summary>
        public static Dictionary<string, string> strings = new Dictionary<string, string> {
			{"music","Música"},
			{"sound","Efeitos sonoros"},
			{"reset","Restaurar"},
			{"contact","Contato"},
			{"rate","Avalie !"},
			{"Inviter","Convidar amigos"},
			{"contact_email", "contact@support.example"},
			{"contact_subject", "Kiwi Clapas - Contact PT"},
			{"settings_title","CONFIGURAÇÕES"},
			{"save_kiwi","Salve o kiwi para"},
			{"crushed","Esmagado!"},
			{"save_kiwi_test_zero","Salve o kiwi para"},
			{"save_kiwi_test_one","Salve o kiwi para"},
			{"save_kiwi_test_two","Salve o kiwi para"},
			{"save_kiwi_test_few","Salve o kiwi para"},
			{"save_kiwi_test_many","Salve o kiwi para"},
			{"save_kiwi_test_other","Salve o kiwi para"},
			{"lezard_alive","Lagarto por perto!"},
			{"share_app_name","Tente me vencer no Kiwi Clapas!"},
			{"share_app_caption","Capture o máximo de kiwis que puder!"},
			{"share_app_description","Avance pelos níveis e capture o máximo de kiwis que puder!"},
			{"share_score_name","Eu capturei {0} kiwis! Acha que pode fazer melhor?"},
			{"share_score_description","Parece simples, bem, tente me vencer!"},
			{"kiwi_captured_zero","kiwi"},
			{"kiwi_captured_one","kiwi"},
			{"kiwi_captured_two","kiwis"},
			{"kiwi_captured_few","kiwis"},
			{"kiwi_captured_many","kiwis"},
			{"kiwi_captured_other","kiwis"},
			{"captured_within_n_hit","Em menos de {0} movimentos"},
			{"Hits","Acertos: "},
			{"giveup","Desista"},
			{"store_title","Sem mais vidas..."},
			{"life_zero","{0} vida"},
			{"life_one","{0} vida"},
			{"life_two","{0} vidas"},
			{"life_few","{0} vidas"},
			{"life_many","{0} vidas"},
			{"life_other","{0} vidas"},
			{"thank_for_purchase","Obrigado por salvar nossas vidas!! Aqui vamos nós de novo!"},
			{"networkMsg","É necessário uma conexão à rede para fazer compras in-app."},
			{"game_over","FIM DO JOGO"},
			{"share_score","Compartilhe sua pontuação!"},
			{"best","Máx:"},
			{"score","Pontuação:"},
			{"score_int","Pontuação: {0}"},
			{"best_int","Máx: {0}"},
			{"present_happy_title","Kiwi Feliz"},
			{"present_happy_tag","Rolar, é disso que ele gosta!"},
			{"present_crazy_title","Kiwi Louco"},
			{"present_crazy_tag","Ele perdeu a cabeça!"},
			{"present_sleepy_title","Kiwi Dorminhoco"},
			{"present_sleepy_tag","Ele pode dormir até 20 horas por dia!"},
			{"present_stalker_title","Kiwi Perseguidora"},
			{"present_stalker_tag","Ela quer amor com L maiúsculo!"},
			{"loading","Carregando..."},
			{"present_lezard_title","Lagarto Kiwi"},
			{"present_lezard_tag","Não o salve em nenhum caso!"},
			{"tuto_1","Hey! Vamos ver como fazer um muro de clapas"},
			{"tuto_2","Apenas 2 toques!"},
			{"tuto_3","Agora é a sua vez! Toque as 2 clapas assinaladas."},
			{"tuto_4","Excelente! Você construiu seu primeiro muro de clapas!"},
			{"tuto_5","Construa muros até que o kiwi seja capturado."},
			{"tuto_6","Parabéns, você está pronto para jogar!"},
			{"congrats_1","Nada mal! Já está mais desafiador, não?"},
			{"congrats_2","Muito bem! Você já é um bom jogador, continue jogando para se tornar um dos melhores!"},
			{"congrats_3","ÓTIMO! Muitos jogadores perderam antes de chegar aqui, nada vai parar você!"},
			{"congrats_4","FABULOSO!! Com um estilo fantástico, você está dominando as clapas! Mas alguns jogadores já fizeram uma pontuação ainda melhor"},
			{"congrats_5","E.X.T.R.A.O.R.D.I.N.Á.R.I.O! Você é um dos melhores jogadores! E isso é só o começo!!"},
			{"congrats_6","WTF !!! Ninguém, a não ser os desenvolvedores, jamais viu esta mensagem. Você é o novo \"Rei das Clapas\"!"},
			{"new_best_score","NOVA MAX!"},
			{"confirm", "Tem certeza que\ndeseja deixar o jogo?" },
			{"confirm_reset", "Seu progresso será perdido."},
			{"pause", "Pausar"},
			{"share_app", "Convidar amigos"},
        };
    }
}
