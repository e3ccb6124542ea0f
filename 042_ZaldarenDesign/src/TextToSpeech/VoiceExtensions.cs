/*
 * Builds the sentence a voice speaks in its preview. The sentence is picked by language code and
 * has the voice's name inserted. For a few languages, the name is first rewritten in native
 * script. The IVoice extension turns an unsupported language code into an exception rather than
 * returning an empty sample. VoicePreviewer calls it when it has no cached audio and must
 * synthesize a sample.
 */
using System;

namespace Zaldaren.Design.TextToSpeech;

internal static class VoiceExtensions
{
    /// <summary>
    /// Voice preview text
    /// </summary>
    /// <param name="languageCode">Polly voice language codes</param>
    /// <param name="name">Voice name</param>
    public static string PreviewText(string languageCode, string name)
    {
        // The match is exact and case-sensitive, so a code in a different case or form falls
        // through to the empty-string default. For example, ("cmn-CN", "Zhiyu") gives "您好，我叫知语。…",
        // while ("xx-XX", "Zhiyu") gives "".
        return languageCode switch
        {
            "da-DK" => "Hej! Mit navn er " + name + ". Jeg kan oplæse enhver tekst, som du skriver her.",
            "nl-NL" => "Hoi! mijn naam is " + name + ". Ik lees elke tekst voor die je hier invoert.",
            "en-AU" => "Hi there, my name is " + name + ". I will read any text you type here.",
            "en-GB" => "Hi! My name is " + name + ". I will read any text you type here.",
            "en-IN" => "Hi! My name is " + name + ". I can read any text you type here.",
            "en-SG" => "Hi! My name is " + name + ". I will read any text you type here.",
            "en-US" => "Hi! My name is " + name + ". I will read any text you type here.",
            "en-GB-WLS" => "Hi! I'm " + name + ". I can read any text you type here",
            "fr-FR" => "Bonjour. Je m'appelle " + name + ". Je lirai le texte que vous écrirez ici.",
            "fr-CA" => "Salut, je m'appelle " + name + ". Je vais lire le texte que vous écrirez ici.",
            "de-DE" => "Hallo, mein Name ist " + name + ". Ich werde jeden Text vorlesen, den Sie eingeben.",
            "is-IS" => "Ég heiti " + name + ". Ég les upphátt allan texta sem þú skrifar hér.",
            "it-IT" => "Ciao, mi chiamo " + name + ". Leggerò qualsiasi testo che digiterai qui.",
            "ja-JP" => "こんにちは、" + name + "です。読みたいテキストをここに入力してください。",
            "ko-KR" => "안녕하세요? 제 이름은 " + GetLocalizedName(name) + ". 여기에 텍스트를 입력하시면 제가 읽겠습니다.",
            "nb-NO" => "Hei! Jeg heter " + name + ". Skriv inn noe her, så leser jeg det opp.",
            "pl-PL" => "Cześć, mam na imię " + name + ". Przeczytam każdy tekst, który tutaj wpiszesz.",
            "pt-BR" => "Olá, meu nome é " + name + ". Eu posso ler qualquer texto que você digitar aqui.",
            "pt-PT" => "Olá! O meu nome é " + name + ". Vou ler o texto que escrever aqui.",
            "ro-RO" => "Bună, numele meu este " + name + ". Pot citi orice text introdus aici.",
            "ru-RU" => "Привет! Меня зовут " + name + ". Я прочитаю любой текст который вы введете здесь.",
            "es-ES" => "Hola! Mi nombre es " + name + ". Puedo leer cualquier texto que introduzcas aquí.",
            "es-US" => "Hola! Mi nombre es " + name + ". Puedo leer cualquier texto que introduzcas aquí.",
            "sv-SE" => "Hejsan! Jag heter " + name + " och läser upp det som skrivs här.",
            "tr-TR" => "Merhaba, benim adım " + name + ". Buraya girdiğiniz her metni okuyabilirim.",
            "cy-GB" => "Helo 'na! " + name + " ydw i. Teipiwch unrhywbeth yma a fe wna i ei ddarllen.",
            "cmn-CN" => "您好，我叫" + GetLocalizedName(name) + "。我会为您读出您想要的内容。",
            "es-MX" => "¡Hola! Me llamo " + name + ". Voy a leer el texto que ingreses aquí.",
            "arb" => "مرحباً، اسمي " + GetLocalizedName(name) + ". سوف أقوم بقراءة النص المكتوب هنا.",
            "ca-ES" => "Hola, sóc l'" + name + ". Puc llegir qualsevol tipus de text que escriguis aquí.",
            "de-AT" => "Hallo, mein Name ist " + name + ". Ich werde jeden Text vorlesen, den Sie eingeben.",
            "en-IE" => "Hi! My name is " + name + ". I will read any text you type here.",
            "en-NZ" => "Hello, my name is " + name + ". I can read any text you type here.",
            "en-ZA" => "Hi! My name is " + name + ". I will read any text you type here.",
            "fi-FI" => "Hei, olen " + name + ". Luen minkä tahansa tähän kirjoittamasi tekstin.",
            "fr-BE" => "Salut, je m'appelle " + name + ". Je vais lire le texte que vous écrirez ici.",
            "nl-BE" => "Hoi! Mijn naam is " + name + ". Ik lees elke tekst voor die je hier invoert.",
            "ar-AE" => "مرحبا، اسمي " + GetLocalizedName(name) + ". بقرا لك النص المكتوب هنا.",
            "yue-CN" => "你好，我叫" + GetLocalizedName(name) + "。我會為你讀出你所輸入嘅文字。",
            "cs-CZ" => "Ahoj, jmenuji se " + name + ". Dokážu přečíst jakýkoli text, který sem napíšete",
            "de-CH" => "Hallo, mein Name ist " + name + ". Ich werde jeden Text vorlesen, den Sie eingeben.",
            _ => string.Empty
        };
    }

    /// <summary>
    /// Used only by the templates whose name slot is written in a non-Latin script. Any name not
    /// listed is returned unchanged, so a new voice still gets a sample, just with its romanized
    /// name.
    /// </summary>
    private static string GetLocalizedName(string romanizedName)
    {
        // In the Korean template the sentence ends right after the name. The two Korean entries
        // therefore carry the sentence ending as well as the name.
        return romanizedName switch
        {
            "Seoyeon" => "서연이에요",
            "Jihye" => "지혜입니다",
            "Zhiyu" => "知语",
            "Zeina" => "زينة",
            "Hiujin" => "曉言",
            "Hala" => "هلا",
            "Zayd" => "زايد",
            "" => string.Empty,
            _ => romanizedName,
        };
    }

    /// <summary>
    /// Reads LanguageCode and Name from the voice, so both must be set before a preview is
    /// requested.
    /// </summary>
    public static string PreviewText(this IVoice voice)
    {
        string text = PreviewText(voice.LanguageCode, voice.Name);
        // An empty result is the signal that the language has no template.
        if (text != string.Empty) return text;

        // When this is reached from VoicePreviewer.DownloadVoicePreviewAsync, PreviewAsync catches
        // the exception and reports it through ErrorPreviewing instead of crashing the caller.
        throw new ArgumentOutOfRangeException("Add support for " + voice.LanguageCode);
    }
}
