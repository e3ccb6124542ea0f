/*
 * Holds a registry of versioned string upgrades for a player string table and applies the ones
 * newer than the version number the caller passes in. Each upgrade carries a list of items. Each
 * item is keyed by the string form of a KnownFrameDefString member and holds localized values
 * keyed by the language-tag constants at the end of the class. Upgrade does nothing when two
 * registered upgrades share a version. Otherwise it applies every newer upgrade in ascending
 * version order and returns the highest version known. The registry is built once when the type
 * initializes, and nothing in this class adds to it or removes from it afterward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.Player.StringUpgrader;

/// <summary>
/// The class is static and internal, so its only state is the shared Upgrades list. Callers pass
/// the table and the default values in and get a version number back. Passing that number back on a
/// later call is what makes already-applied upgrades be skipped, because only versions strictly
/// above it are run.
/// </summary>
internal static class PlayerStringUpgrader
{
    /// <summary>
    /// This list is filled once by the collection expression when the type initializes.
    /// TooltipsUpgrade is a property that builds a new object on every read, so the list holds the
    /// single instance created at that moment, and later reads of the property do not affect it.
    /// Version numbers in this list must be unique, because Upgrade returns without applying
    /// anything when two entries share one. A new upgrade has to be appended here with a version
    /// above the current maximum. Tables already stamped with that maximum skip every version at or
    /// below it and would never receive a lower-numbered addition.
    /// </summary>
    private static readonly List<PlayerStringUpgrade> Upgrades =
    [
        TooltipsUpgrade
    ];

    /// <summary>
    /// The upgrade is constructed with the arguments 1 and null. Whatever Version this construction
    /// yields is the number that LatestVersion and Upgrade compare against the stored version.
    /// Items lists the fifteen strings this upgrade supplies. Each item is built from the ToString
    /// form of a KnownFrameDefString member, so renaming that member changes the key the item
    /// carries. Because this is an expression-bodied property, every read allocates a new upgrade
    /// with new item lists. Every item lists the same thirty language constants in the same order,
    /// from Arabic through Vietnamese, so each string gets a value for each listed language.
    /// </summary>
    private static PlayerStringUpgrade TooltipsUpgrade =>
        new(1, null)
        {
            Items = new List<PlayerStringUpgradeItem>
            {
                // AccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.AccessibilityTooltip.ToString())
                {
                    // This nested initializer has no new, so the language calls Add once per
                    // braced pair, key first and value second, on the object the LangCodeToValue
                    // getter already returns. The item must therefore have created that collection
                    // itself; if the getter returned null, building the item would throw
                    // NullReferenceException. Keys are the language-tag constants below and values
                    // are the text for that language. If the collection rejects duplicate keys, as
                    // a Dictionary does with ArgumentException, listing one constant twice in an
                    // item would make the type initializer fail. Every later use of the class
                    // would then throw TypeInitializationException.
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "الشريحة التالية"
                        },
                        {
                            LangCodeChineseSimplified,
                            "下一张幻灯片"
                        },
                        {
                            LangCodeChineseTraditional,
                            "下一頁幻燈片"
                        },
                        {
                            LangCodeCzech, "Další snímek"
                        },
                        {
                            LangCodeDanish, "Næste slide"
                        },
                        {
                            LangCodeDutch, "Volgende dia"
                        },
                        {
                            LangCodeGreek,
                            "Επόμενη Διαφάνεια"
                        },
                        {
                            LangCodeEnglish, "Next slide"
                        },
                        {
                            LangCodeFinnish, "Seuraava dia"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Diapositive Suivante"
                        },
                        {
                            LangCodeFrench,
                            "Diapositive suivante"
                        },
                        {
                            LangCodeGerman,
                            "Nächste Folie"
                        },
                        {
                            LangCodeHebrew,
                            "השקופית הבאה"
                        },
                        {
                            LangCodeHindi,
                            "अगली स्लाइड देखें"
                        },
                        {
                            LangCodeHungarian,
                            "Következő dia"
                        },
                        {
                            LangCodeIndonesian,
                            "Salindia berikutnya"
                        },
                        {
                            LangCodeItalian,
                            "Prossima Diapositiva"
                        },
                        {
                            LangCodeJapanese, "次のスライド"
                        },
                        {
                            LangCodeKorean, "다음 슬라이드"
                        },
                        {
                            LangCodeNorwegian, "Neste lysbilde"
                        },
                        {
                            LangCodePolish,
                            "Następny slajd"
                        },
                        {
                            LangCodePortuguese,
                            "Próximo Slide"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Slide Seguinte"
                        },
                        {
                            LangCodeRomanian,
                            "Următorul diapozitiv"
                        },
                        {
                            LangCodeRussian,
                            "Следующий слайд"
                        },
                        {
                            LangCodeSpanish,
                            "Siguiente diapositiva"
                        },
                        {
                            LangCodeSerbian,
                            "Следећи слајд"
                        },
                        {
                            LangCodeSwedish, "Nästa bildspel"
                        },
                        {
                            LangCodeTurkish, "Sonraki slayt"
                        },
                        {
                            LangCodeVietnamese,
                            "Slide tiếp theo"
                        }
                    }
                },

                // PreviousSlideAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.PreviousSlideAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "الشريحة السابقة"
                        },
                        {
                            LangCodeChineseSimplified,
                            "上一张幻灯片"
                        },
                        {
                            LangCodeChineseTraditional,
                            "前一頁幻燈片"
                        },
                        {
                            LangCodeCzech,
                            "Předchozí snímek"
                        },
                        {
                            LangCodeDanish, "Forrige slide"
                        },
                        {
                            LangCodeDutch, "Vorige dia"
                        },
                        {
                            LangCodeGreek,
                            "Προηγούμενη Διαφάνεια"
                        },
                        {
                            LangCodeEnglish, "Previous slide"
                        },
                        {
                            LangCodeFinnish, "Edellinen dia"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Diapositive Précédente"
                        },
                        {
                            LangCodeFrench,
                            "Diapositive précédente"
                        },
                        {
                            LangCodeGerman,
                            "Vorherige Folie"
                        },
                        {
                            LangCodeHebrew,
                            "השקופית הקודמת"
                        },
                        {
                            LangCodeHindi,
                            "पिछली स्लाइड देखें"
                        },
                        {
                            LangCodeHungarian,
                            "Előző dia"
                        },
                        {
                            LangCodeIndonesian,
                            "Salindia sebelumnya"
                        },
                        {
                            LangCodeItalian,
                            "Diapositiva Precedente"
                        },
                        {
                            LangCodeJapanese, "前のスライド"
                        },
                        {
                            LangCodeKorean, "이전 슬라이드"
                        },
                        {
                            LangCodeNorwegian, "Forrige lysbilde"
                        },
                        {
                            LangCodePolish,
                            "Poprzedni slajd"
                        },
                        {
                            LangCodePortuguese,
                            "Slide Anterior"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Slide Anterior"
                        },
                        {
                            LangCodeRomanian,
                            "Diapozitivul anterior"
                        },
                        {
                            LangCodeRussian,
                            "Предыдущий слайд"
                        },
                        {
                            LangCodeSpanish,
                            "Diapositiva anterior"
                        },
                        {
                            LangCodeSerbian,
                            "Претходни слајд"
                        },
                        {
                            LangCodeSwedish,
                            "Föregående bildspel"
                        },
                        {
                            LangCodeTurkish, "Önceki slayt"
                        },
                        {
                            LangCodeVietnamese, "Slide trước"
                        }
                    }
                },

                //ReplayAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.ReplayAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "إعادة تشغيل الشريحة"
                        },
                        {
                            LangCodeChineseSimplified,
                            "重放幻灯片"
                        },
                        {
                            LangCodeChineseTraditional,
                            "再次播放幻燈片"
                        },
                        {
                            LangCodeCzech,
                            "Znovu přehrát snímek"
                        },
                        {
                            LangCodeDanish,
                            "Afspil slide igen"
                        },
                        {
                            LangCodeDutch,
                            "Dia opnieuw afspelen"
                        },
                        {
                            LangCodeGreek,
                            "Επανάληψη Διαφάνειας"
                        },
                        {
                            LangCodeEnglish,
                            "Replay slide"
                        },
                        {
                            LangCodeFinnish,
                            "Toista dia uudelleen"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Répéter la Diapositive"
                        },
                        {
                            LangCodeFrench,
                            "Rejouer la diapositive"
                        },
                        {
                            LangCodeGerman,
                            "Folie erneut abspielen"
                        },
                        {
                            LangCodeHebrew,
                            "הפעל מחדש את השקופית"
                        },
                        {
                            LangCodeHindi,
                            "स्लाइड को फिर से चलाएं"
                        },
                        {
                            LangCodeHungarian,
                            "Dia visszajátszása"
                        },
                        {
                            LangCodeIndonesian,
                            "Putar ulang salindia"
                        },
                        {
                            LangCodeItalian,
                            "Riproduci Diapositiva"
                        },
                        {
                            LangCodeJapanese, "スライドの再生"
                        },
                        {
                            LangCodeKorean, "슬라이드 다시 재생"
                        },
                        {
                            LangCodeNorwegian,
                            "Spill av lysbilde igjen"
                        },
                        {
                            LangCodePolish, "Powtórz slajd"
                        },
                        {
                            LangCodePortuguese,
                            "Repetir Slide"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Reproduzir Novamente Slide"
                        },
                        {
                            LangCodeRomanian,
                            "Redați din nou diapozitivul"
                        },
                        {
                            LangCodeRussian,
                            "Повторить слайд"
                        },
                        {
                            LangCodeSpanish,
                            "Volver a reproducir la diapositiva"
                        },
                        {
                            LangCodeSerbian,
                            "Поново репродукуј слајд"
                        },
                        {
                            LangCodeSwedish,
                            "Spela om bildspelet"
                        },
                        {
                            LangCodeTurkish, "Slaytı tekrar oynat"
                        },
                        {
                            LangCodeVietnamese, "Phát lại slide"
                        }
                    }
                },

                // SubmitAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.SubmitAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "إرسال الشريحة"
                        },
                        {
                            LangCodeChineseSimplified,
                            "提交幻灯片"
                        },
                        {
                            LangCodeChineseTraditional,
                            "提交幻燈片"
                        },
                        {
                            LangCodeCzech, "Odeslat snímek"
                        },
                        {
                            LangCodeDanish, "Send slide"
                        },
                        {
                            LangCodeDutch, "Dia indienen"
                        },
                        {
                            LangCodeGreek,
                            "Υποβολή Διαφάνειας"
                        },
                        {
                            LangCodeEnglish, "Submit slide"
                        },
                        {
                            LangCodeFinnish, "Lähetä dia"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Soumettre la Diapositive"
                        },
                        {
                            LangCodeFrench,
                            "Valider la diapositive"
                        },
                        {
                            LangCodeGerman,
                            "Folie abschicken"
                        },
                        {
                            LangCodeHebrew,
                            "שלח שקופיות"
                        },
                        {
                            LangCodeHindi,
                            "स्लाइड सबमिट करें"
                        },
                        {
                            LangCodeHungarian,
                            "Dia beküldése"
                        },
                        {
                            LangCodeIndonesian,
                            "Kirim salindia"
                        },
                        {
                            LangCodeItalian,
                            "Presenta Diapositiva"
                        },
                        {
                            LangCodeJapanese, "スライドの送信"
                        },
                        {
                            LangCodeKorean, "슬라이드 제출"
                        },
                        {
                            LangCodeNorwegian, "Send inn lysbilde"
                        },
                        {
                            LangCodePolish, "Wyślij slajd"
                        },
                        {
                            LangCodePortuguese,
                            "Enviar Slide"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Enviar Slide"
                        },
                        {
                            LangCodeRomanian,
                            "Trimite diapozitivul"
                        },
                        {
                            LangCodeRussian,
                            "Добавить слайд"
                        },
                        {
                            LangCodeSpanish,
                            "Validar diapositiva"
                        },
                        {
                            LangCodeSerbian,
                            "Проследи слајд"
                        },
                        {
                            LangCodeSwedish, "Skicka bildspel"
                        },
                        {
                            LangCodeTurkish, "Slaytı gönder"
                        },
                        {
                            LangCodeVietnamese, "Gửi slide"
                        }
                    }
                },

                // ToggleClosedCaptionsAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.ToggleClosedCaptionsAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "تبديل الترجمة والشرح"
                        },
                        {
                            LangCodeChineseSimplified,
                            "切换隐藏式字幕"
                        },
                        {
                            LangCodeChineseTraditional,
                            "切換隱藏字幕"
                        },
                        {
                            LangCodeCzech,
                            "Přepnout skryté titulky"
                        },
                        {
                            LangCodeDanish,
                            "Slå undertekster til/fra"
                        },
                        {
                            LangCodeDutch,
                            "Ondertiteling inschakelen"
                        },
                        {
                            LangCodeGreek,
                            "Εναλλαγή υπότιτλων"
                        },
                        {
                            LangCodeEnglish,
                            "Toggle closed captions"
                        },
                        {
                            LangCodeFinnish,
                            "Vaihda tekstitykset"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Basculer les sous-titres codés"
                        },
                        {
                            LangCodeFrench,
                            "Activer / Désactiver les sous-titres"
                        },
                        {
                            LangCodeGerman,
                            "Untertitel (de)aktivieren"
                        },
                        {
                            LangCodeHebrew,
                            "החלף כיתובים סגורים"
                        },
                        {
                            LangCodeHindi,
                            "बंद कैप्शन टॉगल करें"
                        },
                        {
                            LangCodeHungarian,
                            "A feliratok váltása"
                        },
                        {
                            LangCodeIndonesian,
                            "Teks tertutup tombol dwiarah"
                        },
                        {
                            LangCodeItalian,
                            "Attiva i sottotitoli"
                        },
                        {
                            LangCodeJapanese, "クローズドキャプションの切り替え"
                        },
                        {
                            LangCodeKorean, "자막 전환"
                        },
                        {
                            LangCodeNorwegian, "Slå på/av undertekst"
                        },
                        {
                            LangCodePolish,
                            "Przełącz napisy (Closed Captions)"
                        },
                        {
                            LangCodePortuguese,
                            "Alternar legendas ocultas"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Alternar legendas ocultas"
                        },
                        {
                            LangCodeRomanian,
                            "Comutați subtitrările incluse"
                        },
                        {
                            LangCodeRussian,
                            "Переключить доступный текст"
                        },
                        {
                            LangCodeSpanish,
                            "Activar/Desactivar accesibilidad del texto"
                        },
                        {
                            LangCodeSerbian,
                            "Преклопник за помоћне натписе"
                        },
                        {
                            LangCodeSwedish, "Växla undertexter"
                        },
                        {
                            LangCodeTurkish, "Altyazıları aç / kapat"
                        },
                        {
                            LangCodeVietnamese, "Bật/tắt phụ đề"
                        }
                    }
                },

                // ToggleFullScreenAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.ToggleFullScreenAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "تبديل وضع ملْ الشاشة"
                        },
                        {
                            LangCodeChineseSimplified,
                            "切换全屏模式"
                        },
                        {
                            LangCodeChineseTraditional,
                            "切換全屏模式"
                        },
                        {
                            LangCodeCzech,
                            "Přepínat mezi režimemcelé obrazovky"
                        },
                        {
                            LangCodeDanish,
                            "Skift til/fra fuld skærmtilstand"
                        },
                        {
                            LangCodeDutch,
                            "Tussen de modus Voledig scherm wisselen"
                        },
                        {
                            LangCodeGreek,
                            "Εναλλαγή λειτουργίας πλήρους οθόνης"
                        },
                        {
                            LangCodeEnglish,
                            "Toggle full-screen mode"
                        },
                        {
                            LangCodeFinnish,
                            "Muuta koko näytön tilaa"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Basculer en mode plein écran"
                        },
                        {
                            LangCodeFrench,
                            "Permuter le mode plein écran"
                        },
                        {
                            LangCodeGerman,
                            "Vollbildmodus ein-/ausschalten"
                        },
                        {
                            LangCodeHebrew,
                            "מעבר למצב מסך מלא"
                        },
                        {
                            LangCodeHindi,
                            "फ़ुल-स्क्रीन मोड को टॉगल करें"
                        },
                        {
                            LangCodeHungarian,
                            "Teljes képernyős mód váltása"
                        },
                        {
                            LangCodeIndonesian,
                            "Alihkan mode layar penuh"
                        },
                        {
                            LangCodeItalian,
                            "Alterna la modalità a schermo intero"
                        },
                        {
                            LangCodeJapanese, "全画面表示モードの切り替え"
                        },
                        {
                            LangCodeKorean, "전체 화면 모드 전환"
                        },
                        {
                            LangCodeNorwegian, "Bytt fullskjerm modus"
                        },
                        {
                            LangCodePolish,
                            "Przełączaj tryb pełnoekranowy"
                        },
                        {
                            LangCodePortuguese,
                            "Alternar para o modo de tela cheia"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Alternar o modo ecrã inteiro"
                        },
                        {
                            LangCodeRomanian,
                            "Comutare mod ecran complet"
                        },
                        {
                            LangCodeRussian,
                            "Переключить полноэкранный режим"
                        },
                        {
                            LangCodeSpanish,
                            "Cambiar el modo de pantalla completa"
                        },
                        {
                            LangCodeSerbian,
                            "Укључи режим целог екрана"
                        },
                        {
                            LangCodeSwedish,
                            "Växla helskärmsläge"
                        },
                        {
                            LangCodeTurkish,
                            "Tam ekran modunu değiştir"
                        },
                        {
                            LangCodeVietnamese,
                            "Bật chế độ toàn màn hình"
                        }
                    }
                },

                // ToggleFullScreenOnAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.ToggleFullScreenOnAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "دخول إلى وضع ملْ الشاشة"
                        },
                        {
                            LangCodeChineseSimplified,
                            "进入全屏模式"
                        },
                        {
                            LangCodeChineseTraditional,
                            "進入全屏模式"
                        },
                        {
                            LangCodeCzech,
                            "Vstoupit do režimu celé obrazovky"
                        },
                        {
                            LangCodeDanish, "Gå i fuld skærmtilstand"
                        },
                        {
                            LangCodeDutch,
                            "De modus Volledig scherm activeren"
                        },
                        {
                            LangCodeGreek,
                            " Είσοδος σε λειτουργία πλήρους οθόνης"
                        },
                        {
                            LangCodeEnglish,
                            "Enter full-screen mode"
                        },
                        {
                            LangCodeFinnish,
                            "Avaa koko näytön tila"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Entrer en mode plein écran"
                        },
                        {
                            LangCodeFrench,
                            "Entrer dans le mode plein écran"
                        },
                        {
                            LangCodeGerman,
                            "Vollbildmodus starten"
                        },
                        {
                            LangCodeHebrew,
                            "כניסה למצב מסך מלא"
                        },
                        {
                            LangCodeHindi,
                            "फ़ुल-स्क्रीन मोड में जाएं"
                        },
                        {
                            LangCodeHungarian,
                            "Lépjen be a teljes képernyős módba"
                        },
                        {
                            LangCodeIndonesian,
                            "Masuk ke mode layar penuh"
                        },
                        {
                            LangCodeItalian,
                            "Entra in modalità a schermo intero"
                        },
                        {
                            LangCodeJapanese, "全画面表示モードにする"
                        },
                        {
                            LangCodeKorean, "전체 화면 모드로 전환"
                        },
                        {
                            LangCodeNorwegian, "Gå inn i fullskjerm modus"
                        },
                        {
                            LangCodePolish,
                            "Przejdź do trybu pełnoekranowego"
                        },
                        {
                            LangCodePortuguese,
                            "Entrar no modo de tela cheia"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Entrar no modo ecrã inteiro"
                        },
                        {
                            LangCodeRomanian,
                            "Intrați în modul ecran complet"
                        },
                        {
                            LangCodeRussian,
                            "Войти в полноэкранный режим"
                        },
                        {
                            LangCodeSpanish,
                            "Ingresar en el modo de pantalla completa"
                        },
                        {
                            LangCodeSerbian,
                            "Уђи у режим целог екрана"
                        },
                        {
                            LangCodeSwedish,
                            "Öppna helskärmsläge"
                        },
                        {
                            LangCodeTurkish,
                            "Tam ekran moduna geç"
                        },
                        {
                            LangCodeVietnamese,
                            "Vào chế độ toàn màn hình"
                        }
                    }
                },

                // ToggleFullScreenOffAccessibilityTooltip
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.ToggleFullScreenOffAccessibilityTooltip.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "الخروج من وضع ملْ الشاشة"
                        },
                        {
                            LangCodeChineseSimplified,
                            "退出全屏模式"
                        },
                        {
                            LangCodeChineseTraditional,
                            "退出全屏模式"
                        },
                        {
                            LangCodeCzech,
                            "Ukončit režim celé obrazovky"
                        },
                        {
                            LangCodeDanish, "Forlad fuld skærmtilstand"
                        },
                        {
                            LangCodeDutch,
                            "De modus Volledig scherm afsluiten"
                        },
                        {
                            LangCodeGreek,
                            "Έξοδος από τη λειτουργία πλήρους οθόνης"
                        },
                        {
                            LangCodeEnglish,
                            "Exit full-screen mode"
                        },
                        {
                            LangCodeFinnish,
                            "Poistu koko näytön tilasta"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "Quitter le mode plein écran"
                        },
                        {
                            LangCodeFrench,
                            "Sortir du mode plein écran"
                        },
                        {
                            LangCodeGerman,
                            "Vollbildmodus verlassen"
                        },
                        {
                            LangCodeHebrew,
                            "יציאה ממצב מסך מלא"
                        },
                        {
                            LangCodeHindi,
                            "फ़ुल-स्क्रीन मोड से निकलें"
                        },
                        {
                            LangCodeHungarian,
                            "Lépjen ki a teljes képernyős módból"
                        },
                        {
                            LangCodeIndonesian,
                            "Keluar dari layar penuh"
                        },
                        {
                            LangCodeItalian,
                            "Esci dalla modalità a schermo intero"
                        },
                        {
                            LangCodeJapanese, "全画面表示モードを終了する"
                        },
                        {
                            LangCodeKorean, "전체 화면 모드 종료"
                        },
                        {
                            LangCodeNorwegian, "Gå ut av fullskjerm modus"
                        },
                        {
                            LangCodePolish,
                            "Wyjdź z trybu pełnoekranowego"
                        },
                        {
                            LangCodePortuguese,
                            "Sair do modo de tela cheia"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "Sair do modo ecrã inteiro"
                        },
                        {
                            LangCodeRomanian,
                            "Ieșiți din modul ecran complet"
                        },
                        {
                            LangCodeRussian,
                            "Выйти из полноэкранного режима"
                        },
                        {
                            LangCodeSpanish,
                            "Salir del modo de pantalla completa"
                        },
                        {
                            LangCodeSerbian,
                            "Изађи из режима целог екрана"
                        },
                        {
                            LangCodeSwedish,
                            "Lämna helskärmsläge"
                        },
                        {
                            LangCodeTurkish,
                            "Tam ekran modundan çık"
                        },
                        {
                            LangCodeVietnamese,
                            "Thoát chế độ toàn màn hình"
                        }
                    }
                },


                // NextText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.NextText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "التالي"
                        },
                        {
                            LangCodeChineseSimplified,
                            "下一步"
                        },
                        {
                            LangCodeChineseTraditional,
                            "下一步"
                        },
                        {
                            LangCodeCzech, "další"
                        },
                        {
                            LangCodeDanish, "næste"
                        },
                        {
                            LangCodeDutch, "Volgende"
                        },
                        {
                            LangCodeGreek,
                            "επόμενο"
                        },
                        {
                            LangCodeEnglish, "next"
                        },
                        {
                            LangCodeFinnish, "seuraava"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "suivant"
                        },
                        {
                            LangCodeFrench,
                            "suivante"
                        },
                        {
                            LangCodeGerman,
                            "nächste"
                        },
                        {
                            LangCodeHebrew,
                            "הבא"
                        },
                        {
                            LangCodeHindi,
                            "अगला"
                        },
                        {
                            LangCodeHungarian,
                            "következő"
                        },
                        {
                            LangCodeIndonesian,
                            "berikutnya"
                        },
                        {
                            LangCodeItalian,
                            "prossimo"
                        },
                        {
                            LangCodeJapanese, "次の"
                        },
                        {
                            LangCodeKorean, "다음"
                        },
                        {
                            LangCodeNorwegian, "neste"
                        },
                        {
                            LangCodePolish, "dalej"
                        },
                        {
                            LangCodePortuguese,
                            "próxima"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "próximo"
                        },
                        {
                            LangCodeRomanian,
                            "înainte"
                        },
                        {
                            LangCodeRussian,
                            "далее"
                        },
                        {
                            LangCodeSpanish,
                            "siguiente"
                        },
                        {
                            LangCodeSerbian,
                            "следеће"
                        },
                        {
                            LangCodeSwedish, "nästa"
                        },
                        {
                            LangCodeTurkish, "ileri"
                        },
                        {
                            LangCodeVietnamese, "tiếp theo"
                        }
                    }
                },

                // PauseText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.PauseText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "إيقاف مؤقت"
                        },
                        {
                            LangCodeChineseSimplified,
                            "暂停"
                        },
                        {
                            LangCodeChineseTraditional,
                            "暫停"
                        },
                        {
                            LangCodeCzech, "pozastavit"
                        },
                        {
                            LangCodeDanish, "pause"
                        },
                        {
                            LangCodeDutch, "pauze"
                        },
                        {
                            LangCodeGreek,
                            "παύση"
                        },
                        {
                            LangCodeEnglish, "pause"
                        },
                        {
                            LangCodeFinnish, "keskeytä"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "mettre sur pause"
                        },
                        {
                            LangCodeFrench,
                            "mettre sur pause"
                        },
                        {
                            LangCodeGerman,
                            "pause"
                        },
                        {
                            LangCodeHebrew,
                            "השהה"
                        },
                        {
                            LangCodeHindi,
                            "रोकें"
                        },
                        {
                            LangCodeHungarian,
                            "szüneteltetés"
                        },
                        {
                            LangCodeIndonesian,
                            "jeda"
                        },
                        {
                            LangCodeItalian,
                            "pausa"
                        },
                        {
                            LangCodeJapanese, "一時停止"
                        },
                        {
                            LangCodeKorean, "중지"
                        },
                        {
                            LangCodeNorwegian, "pause"
                        },
                        {
                            LangCodePolish, "wstrzymaj"
                        },
                        {
                            LangCodePortuguese,
                            "pausa"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "pausa"
                        },
                        {
                            LangCodeRomanian,
                            "pauză"
                        },
                        {
                            LangCodeRussian,
                            "пауза"
                        },
                        {
                            LangCodeSpanish,
                            "pausa"
                        },
                        {
                            LangCodeSerbian,
                            "паузирај"
                        },
                        {
                            LangCodeSwedish, "paus"
                        },
                        {
                            LangCodeTurkish, "duraklat"
                        },
                        {
                            LangCodeVietnamese, "tạm dừng"
                        }
                    }
                },

                // PlayText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.PlayText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic, "تشغيل"
                        },
                        {
                            LangCodeChineseSimplified,
                            "播放"
                        },
                        {
                            LangCodeChineseTraditional,
                            "播放"
                        },
                        {
                            LangCodeCzech, "přehrát"
                        },
                        {
                            LangCodeDanish, "afspil"
                        },
                        {
                            LangCodeDutch, "spelen"
                        },
                        {
                            LangCodeGreek,
                            "αναπαραγωγή"
                        },
                        {
                            LangCodeEnglish, "play"
                        },
                        {
                            LangCodeFinnish, "toista"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "lecture"
                        },
                        {
                            LangCodeFrench, "jouer"
                        },
                        {
                            LangCodeGerman, "spielen"
                        },
                        {
                            LangCodeHebrew,
                            "הפעל"
                        },
                        {
                            LangCodeHindi,
                            "चलाएँ"
                        },
                        {
                            LangCodeHungarian,
                            "lejátszás"
                        },
                        {
                            LangCodeIndonesian,
                            "putar"
                        },
                        {
                            LangCodeItalian,
                            "giocare"
                        },
                        {
                            LangCodeJapanese, "再生"
                        },
                        {
                            LangCodeKorean, "놀이"
                        },
                        {
                            LangCodeNorwegian, "spill av"
                        },
                        {
                            LangCodePolish, "odtwórz"
                        },
                        {
                            LangCodePortuguese, "jogar"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "reprodução"
                        },
                        {
                            LangCodeRomanian,
                            "redare"
                        },
                        {
                            LangCodeRussian,
                            "воспроизведение"
                        },
                        {
                            LangCodeSpanish,
                            "Reproducir"
                        },
                        {
                            LangCodeSerbian,
                            "репродукуј"
                        },
                        {
                            LangCodeSwedish,
                            "spela upp"
                        },
                        {
                            LangCodeTurkish, "yürüt"
                        },
                        {
                            LangCodeVietnamese, "phát"
                        }
                    }
                },

                // PlaybackRateText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.PlaybackRateText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "سرعة التشغيل"
                        },
                        {
                            LangCodeChineseSimplified,
                            "播放速度"
                        },
                        {
                            LangCodeChineseTraditional,
                            "播放倍速"
                        },
                        {
                            LangCodeCzech,
                            "rychlost přehrávání"
                        },
                        {
                            LangCodeDanish,
                            "afspilningshastighed"
                        },
                        {
                            LangCodeDutch,
                            "afspeelsnelheid"
                        },
                        {
                            LangCodeGreek,
                            "ταχύτητα αναπαραγωγής"
                        },
                        {
                            LangCodeEnglish,
                            "playback speed"
                        },
                        {
                            LangCodeFinnish,
                            "toistonopeus"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "vitesse de lecture"
                        },
                        {
                            LangCodeFrench,
                            "vitesse du lecteur"
                        },
                        {
                            LangCodeGerman,
                            "Wiedergabegeschwindigkeit"
                        },
                        {
                            LangCodeHebrew,
                            "מהירות פסקול"
                        },
                        {
                            LangCodeHindi,
                            "प्लेबैक स्पीड"
                        },
                        {
                            LangCodeHungarian,
                            "lejátszási sebesség"
                        },
                        {
                            LangCodeIndonesian,
                            "kecepatan pemutaran"
                        },
                        {
                            LangCodeItalian,
                            "velocità di riproduzione"
                        },
                        {
                            LangCodeJapanese, "再生速度"
                        },
                        {
                            LangCodeKorean, "재생 속도"
                        },
                        {
                            LangCodeNorwegian,
                            "avspillingshastighet"
                        },
                        {
                            LangCodePolish,
                            "szybkość odtwarzania"
                        },
                        {
                            LangCodePortuguese,
                            "velocidade de reprodução"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "velocidade de reprodução"
                        },
                        {
                            LangCodeRomanian,
                            "viteză de redare"
                        },
                        {
                            LangCodeRussian,
                            "скорость воспроизведения"
                        },
                        {
                            LangCodeSpanish,
                            "velocidad de reproducción"
                        },
                        {
                            LangCodeSerbian,
                            "брзина репродукције"
                        },
                        {
                            LangCodeSwedish,
                            "uppspelningshastighet"
                        },
                        {
                            LangCodeTurkish,
                            "geri oynatım hızı"
                        },
                        {
                            LangCodeVietnamese,
                            "tốc độ phát lại"
                        }
                    }
                },

                // PreviousText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.PreviousText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "السابق"
                        },
                        {
                            LangCodeChineseSimplified,
                            "上一页"
                        },
                        {
                            LangCodeChineseTraditional,
                            "上一頁"
                        },
                        {
                            LangCodeCzech, "předchozí"
                        },
                        {
                            LangCodeDanish, "forrige"
                        },
                        {
                            LangCodeDutch, "vorige"
                        },
                        {
                            LangCodeGreek,
                            "προηγούμενο"
                        },
                        {
                            LangCodeEnglish, "previous"
                        },
                        {
                            LangCodeFinnish, "edellinen"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "précédent"
                        },
                        {
                            LangCodeFrench,
                            "précédente"
                        },
                        {
                            LangCodeGerman,
                            "vorherigen"
                        },
                        {
                            LangCodeHebrew,
                            "הקודם"
                        },
                        {
                            LangCodeHindi,
                            "पिछला"
                        },
                        {
                            LangCodeHungarian,
                            "előző"
                        },
                        {
                            LangCodeIndonesian,
                            "sebelumnya"
                        },
                        {
                            LangCodeItalian,
                            "precedente"
                        },
                        {
                            LangCodeJapanese, "前"
                        },
                        {
                            LangCodeKorean, "이전"
                        },
                        {
                            LangCodeNorwegian, "forrige"
                        },
                        {
                            LangCodePolish, "wstecz"
                        },
                        {
                            LangCodePortuguese,
                            "anterior"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "anterior"
                        },
                        {
                            LangCodeRomanian,
                            "înapoi"
                        },
                        {
                            LangCodeRussian,
                            "назад"
                        },
                        {
                            LangCodeSpanish,
                            "anterior"
                        },
                        {
                            LangCodeSerbian,
                            "претходно"
                        },
                        {
                            LangCodeSwedish,
                            "föregående"
                        },
                        {
                            LangCodeTurkish, "geri"
                        },
                        {
                            LangCodeVietnamese, "trước"
                        }
                    }
                },

                // ReplayText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.ReplayText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "إعادة تشغيل"
                        },
                        {
                            LangCodeChineseSimplified,
                            "重播"
                        },
                        {
                            LangCodeChineseTraditional,
                            "重播"
                        },
                        {
                            LangCodeCzech,
                            "přehrát znovu"
                        },
                        {
                            LangCodeDanish,
                            "gentag"
                        },
                        {
                            LangCodeDutch,
                            "replay"
                        },
                        {
                            LangCodeGreek,
                            "επανάληψη αναπαραγωγής"
                        },
                        {
                            LangCodeEnglish,
                            "replay"
                        },
                        {
                            LangCodeFinnish,
                            "toista uudelleen"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "relecture"
                        },
                        {
                            LangCodeFrench,
                            "replay"
                        },
                        {
                            LangCodeGerman,
                            "erneute wiedergabe"
                        },
                        {
                            LangCodeHebrew,
                            "הפעל מחדש"
                        },
                        {
                            LangCodeHindi,
                            "पुनः चलाएँ"
                        },
                        {
                            LangCodeHungarian,
                            "újbóli lejátszás"
                        },
                        {
                            LangCodeIndonesian,
                            "ulangi"
                        },
                        {
                            LangCodeItalian,
                            "replay"
                        },
                        {
                            LangCodeJapanese, "リプレイ"
                        },
                        {
                            LangCodeKorean, "재생"
                        },
                        {
                            LangCodeNorwegian,
                            "spill av på nytt"
                        },
                        {
                            LangCodePolish,
                            "odtwórz ponownie"
                        },
                        {
                            LangCodePortuguese,
                            "repetir"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "voltar a reproduzir"
                        },
                        {
                            LangCodeRomanian,
                            "repetare redare"
                        },
                        {
                            LangCodeRussian,
                            "повтор"
                        },
                        {
                            LangCodeSpanish,
                            "repetición"
                        },
                        {
                            LangCodeSerbian,
                            "поново репродукуј"
                        },
                        {
                            LangCodeSwedish,
                            "spela igen"
                        },
                        {
                            LangCodeTurkish, "yeniden yürüt"
                        },
                        {
                            LangCodeVietnamese, "phát lại"
                        }
                    }
                },

                // SubmitText
                new(Zaldaren.Player.PlayerStrings.KnownFrameDefString.SubmitText.ToString())
                {
                    LangCodeToValue =
                    {
                        {
                            LangCodeArabic,
                            "إرسال"
                        },
                        {
                            LangCodeChineseSimplified,
                            "提交"
                        },
                        {
                            LangCodeChineseTraditional,
                            "提交"
                        },
                        {
                            LangCodeCzech, "odeslat"
                        },
                        {
                            LangCodeDanish, "send"
                        },
                        {
                            LangCodeDutch, "indienen"
                        },
                        {
                            LangCodeGreek,
                            "υποβολή"
                        },
                        {
                            LangCodeEnglish, "submit"
                        },
                        {
                            LangCodeFinnish, "lähetä"
                        },
                        {
                            LangCodeFrenchCanadian,
                            "soumettre"
                        },
                        {
                            LangCodeFrench,
                            "valider"
                        },
                        {
                            LangCodeGerman,
                            "abschicken"
                        },
                        {
                            LangCodeHebrew,
                            "שלח"
                        },
                        {
                            LangCodeHindi,
                            "सबमिट करें"
                        },
                        {
                            LangCodeHungarian,
                            "elküldés"
                        },
                        {
                            LangCodeIndonesian,
                            "kirim"
                        },
                        {
                            LangCodeItalian,
                            "invia"
                        },
                        {
                            LangCodeJapanese, "送信"
                        },
                        {
                            LangCodeKorean, "제출"
                        },
                        {
                            LangCodeNorwegian, "send"
                        },
                        {
                            LangCodePolish, "wyślij"
                        },
                        {
                            LangCodePortuguese,
                            "enviar"
                        },
                        {
                            LangCodePortuguesePortugal,
                            "submeter"
                        },
                        {
                            LangCodeRomanian,
                            "trimitere"
                        },
                        {
                            LangCodeRussian,
                            "отправить"
                        },
                        {
                            LangCodeSpanish,
                            "presentar"
                        },
                        {
                            LangCodeSerbian,
                            "пошаљи"
                        },
                        {
                            LangCodeSwedish, "skicka"
                        },
                        {
                            LangCodeTurkish, "gönder"
                        },
                        {
                            LangCodeVietnamese, "gửi"
                        }
                    }
                }
            }
        };

    /// <summary>
    /// The language tags are constants, so the compiler substitutes their values at each use. That
    /// is why the static Upgrades field can use them during initialization even though they are
    /// declared after the property that reads them. This Arabic tag is a bare language subtag with
    /// no region, unlike most tags here, so it is the only Arabic key an item carries. Its values
    /// are written in a right-to-left script and are stored exactly as the source gives them.
    /// </summary>
    private const string LangCodeArabic = "ar";
    /// <summary>
    /// Simplified Chinese is identified by a language-region pair, while the traditional constant
    /// below uses a script subtag. The two tags follow different patterns, and an exact comparison
    /// against one pattern will not find the other. Several items hold identical text under both
    /// Chinese keys, yet each key still has its own entry in every item.
    /// </summary>
    private const string LangCodeChineseSimplified = "zh-CN";
    /// <summary>
    /// This tag uses the script subtag Hant rather than a region. It is therefore not equal to any
    /// region-based Chinese tag, and an exact string comparison against such a tag does not match
    /// this key. The script subtag is written in title case, as it is for the Serbian constant.
    /// </summary>
    private const string LangCodeChineseTraditional = "zh-Hant";
    /// <summary>
    /// Czech is tagged in the common two-part form: a lowercase language subtag, a hyphen and an
    /// uppercase region subtag. Every two-part tag in this list uses that casing, except the two
    /// script-based ones, where the second part is title case.
    /// </summary>
    private const string LangCodeCzech = "cs-CZ";
    /// <summary>
    /// Danish is tagged for Denmark. This upgrade supplies a Danish value for every one of its
    /// fifteen items. Removing or renaming the constant therefore touches an entry in each item,
    /// not just one.
    /// </summary>
    private const string LangCodeDanish = "da-DK";
    /// <summary>
    /// Dutch is tagged for the Netherlands. No other Dutch variant is listed, so this upgrade
    /// supplies Dutch text only under this exact tag string.
    /// </summary>
    private const string LangCodeDutch = "nl-NL";
    /// <summary>
    /// Greek uses its language subtag el with the region GR. The constant name and the language
    /// subtag are spelled differently, which matters when searching the tables for a tag rather
    /// than for the constant name.
    /// </summary>
    private const string LangCodeGreek = "el-GR";
    /// <summary>
    /// English is tagged for the United States. Under this key the short button-text items hold
    /// lowercase words, while the accessibility tooltips start with a capital letter. This class
    /// stores each value with the casing it is given and changes none of it.
    /// </summary>
    private const string LangCodeEnglish = "en-US";
    /// <summary>
    /// Finnish is tagged for Finland in the same two-part form. Like every constant here it is
    /// private, so these tag strings are visible only to the upgrade data declared in this class.
    /// </summary>
    private const string LangCodeFinnish = "fi-FI";
    /// <summary>
    /// Canadian French is a separate key from the France tag below. The two variants hold their own
    /// text in each item and differ for most items. Within this class neither tag stands in for the
    /// other.
    /// </summary>
    private const string LangCodeFrenchCanadian = "fr-CA";
    /// <summary>
    /// French is tagged for France. It is listed after the Canadian entry in every item, but the
    /// order inside an item only decides the order of the Add calls, not which key a value is filed
    /// under.
    /// </summary>
    private const string LangCodeFrench = "fr-FR";
    /// <summary>
    /// German is tagged for Germany. It is the only German tag, so no other German-speaking region
    /// receives text from this upgrade.
    /// </summary>
    private const string LangCodeGerman = "de-DE";
    /// <summary>
    /// Hebrew is tagged for Israel with the language subtag he. Like the Arabic values, its text is
    /// in a right-to-left script, and this class stores it unchanged as plain strings.
    /// </summary>
    private const string LangCodeHebrew = "he-IL";
    /// <summary>
    /// Hindi is tagged for India. Its values are Devanagari strings kept exactly as written in the
    /// source. This class applies no Unicode normalization or other transformation to them before
    /// they are handed to the upgrade items.
    /// </summary>
    private const string LangCodeHindi = "hi-IN";
    /// <summary>
    /// Hungarian is tagged for Hungary. It is one of several tags here whose language and region
    /// parts are the same letters, told apart only by case and position.
    /// </summary>
    private const string LangCodeHungarian = "hu-HU";
    /// <summary>
    /// Indonesian uses the subtag id with the region ID. Only case and position distinguish the two
    /// parts, so changing the case of either part produces a different key under exact comparison.
    /// </summary>
    private const string LangCodeIndonesian = "id-ID";
    /// <summary>
    /// Italian is tagged for Italy. Every item carries an entry under this key, just as it does for
    /// each of the other twenty-nine tags declared here.
    /// </summary>
    private const string LangCodeItalian = "it-IT";
    /// <summary>
    /// Japanese is stored as language ja with region JP. A bare ja tag would be a different string
    /// and would not match this key under exact comparison.
    /// </summary>
    private const string LangCodeJapanese = "ja-JP";
    /// <summary>
    /// Korean is tagged with the region KR. Its language subtag differs from its region subtag,
    /// unlike several two-part tags in this list.
    /// </summary>
    private const string LangCodeKorean = "ko-KR";
    /// <summary>
    /// This tag uses nb, the Norwegian Bokmål subtag, rather than no or nn. A table keyed by either
    /// of those other subtags would not share these entries.
    /// </summary>
    private const string LangCodeNorwegian = "nb-NO";
    /// <summary>
    /// Polish is tagged for Poland in the standard form of a lowercase language subtag and an
    /// uppercase region subtag.
    /// </summary>
    private const string LangCodePolish = "pl-PL";
    /// <summary>
    /// Although the constant is named only Portuguese, this tag carries the region BR. Portugal has
    /// its own constant next, and both are listed in every item, even for the several items where
    /// the two hold identical text.
    /// </summary>
    private const string LangCodePortuguese = "pt-BR";
    /// <summary>
    /// Portuguese for Portugal is a key distinct from the Brazilian tag, so the values for the two
    /// regions are stored separately and can differ independently per item.
    /// </summary>
    private const string LangCodePortuguesePortugal = "pt-PT";
    /// <summary>
    /// Romanian is tagged for Romania. Its values are stored exactly as they appear in the source
    /// text, with no character replacement applied.
    /// </summary>
    private const string LangCodeRomanian = "ro-RO";
    /// <summary>
    /// Russian is tagged for Russia. It is written in Cyrillic script but tagged without a script
    /// subtag, unlike the Serbian constant below.
    /// </summary>
    private const string LangCodeRussian = "ru-RU";
    /// <summary>
    /// Spanish is tagged by language alone, with no region. It is the second bare language tag
    /// here, alongside Arabic, and there are no regional Spanish keys next to it.
    /// </summary>
    private const string LangCodeSpanish = "es";
    /// <summary>
    /// Serbian carries a script subtag that names Cyrillic, and the values under it are Cyrillic
    /// text. No Latin-script Serbian key is listed, so Serbian text exists only under this tag.
    /// </summary>
    private const string LangCodeSerbian = "sr-Cyrl";
    /// <summary>
    /// Swedish is tagged for Sweden in the common two-part form.
    /// </summary>
    private const string LangCodeSwedish = "sv-SE";
    /// <summary>
    /// Turkish is tagged for Turkey. Its values include the dotless i, which behaves differently
    /// under culture-sensitive case conversion. This class applies no case conversion, so the
    /// letters stay as written.
    /// </summary>
    private const string LangCodeTurkish = "tr-TR";
    /// <summary>
    /// Vietnamese is tagged for Vietnam. It is the last tag declared, and every item ends its list
    /// of values with an entry under this key.
    /// </summary>
    private const string LangCodeVietnamese = "vi-VN";

    /// <summary>
    /// This returns the highest Version among the registered upgrades, or 0 when none are
    /// registered. The Any check is needed because Max over an empty sequence of int throws
    /// InvalidOperationException. The value is recomputed by scanning the list on every read. It
    /// does not check for duplicate versions; it simply takes the largest, so it can report a
    /// version even when Upgrade refuses to run. Upgrade returns this value after it has applied
    /// something.
    /// </summary>
    public static int LatestVersion => !Upgrades.Any() ? 0 : Upgrades.Max(u => u.Version);

    /// <summary>
    ///     Executes the upgrade
    /// </summary>
    /// <param name="table">
    ///     The PlayerStringTable document instance.
    /// </param>
    /// <param name="defaultStringValues">
    ///     The default string values (eg. zaldaren.player.{culture}.json)
    /// </param>
    /// <param name="currentVersion">
    ///     The current upgrade version
    /// </param>
    internal static int Upgrade(
        PlayerStringTable table,
        Dictionary<string, string> defaultStringValues,
        int currentVersion)
    {
        // Upgrade refuses to run when two registered upgrades share a version number. Distinct
        // collapses duplicates, so the distinct count falls below the list count; versions 1, 2
        // and 2, for example, give three upgrades but only two distinct versions. In that case
        // nothing is applied and no exception is raised, and every upgrade is held back, including
        // those unrelated to the clash.
        if (Upgrades.Select(u => u.Version).Distinct().Count() != Upgrades.Count)
        {
            // The caller's number comes back unchanged, so it still sits below any newer versions.
            // Once the duplicate is removed, the next call will find those versions and apply
            // them.
            return currentVersion;
        }

        // The query keeps only upgrades strictly newer than the stored version and sorts them
        // ascending. They therefore apply oldest first, whatever order they were added to the
        // registry in. With currentVersion 0 and a single upgrade at version 1, the list holds
        // that one upgrade; with currentVersion 1 it is empty. A negative currentVersion selects
        // every upgrade. ToList runs the query once, so the loop below works on a fixed list.
        List<PlayerStringUpgrade> upgrades = Upgrades
            .Where(u => u.Version > currentVersion)
            .OrderBy(u => u.Version)
            .ToList();

        // Nothing newer than currentVersion is registered, so the table is left untouched.
        if (!upgrades.Any()) // already up to date
        {
            // This returns the caller's own number, not LatestVersion. If the stored version is
            // above every registered one, say 7 against a maximum of 1, it stays 7 rather than
            // being lowered to 1.
            return currentVersion;
        }

        // Each selected upgrade runs in ascending version order, so a later upgrade works on the
        // table as the earlier ones left it. If one Apply call throws, the loop stops and the
        // exception propagates out of Upgrade. No version number is returned in that case, and
        // whatever the earlier Apply calls did to the table remains.
        foreach (PlayerStringUpgrade upgrade in upgrades)
        {
            // Apply receives the same table and the same default value dictionary on every
            // iteration. Each upgrade contributes its own item list, such as the fifteen tooltip
            // and button strings declared above.
            upgrade.Apply(table, defaultStringValues);
        }

        // This line is reached only after at least one upgrade ran. Every upgrade above
        // currentVersion was selected, so the largest of them equals LatestVersion. For example,
        // stored version 0 with upgrades at 1 and 2 applies both and returns 2, and passing 2 back
        // on the next call leaves nothing to apply.
        return LatestVersion;
    }
}
