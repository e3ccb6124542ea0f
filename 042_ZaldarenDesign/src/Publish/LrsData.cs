/*
 * XML-serialized LRS reporting settings that also serve as the player's `IXApiData`. The stored
 * `Password` holds Base64 of encrypted bytes, while the interface returns the username and plain
 * password as Base64 of their UTF-8 bytes, or null when they are empty. Activity ids come from the
 * quiz given to the constructor.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish;

[Serializable]
[XmlRoot("lrs")]
public sealed class LrsData : IXApiData
{
    private const string CryptorPassword = "CRYPTOR_PASSWORD_PLACEHOLDER";
    private static readonly System.Text.Encoding Encoding = System.Text.Encoding.UTF8;
    /// <summary>
    /// Created lazily on first use by the `Cryptor` property.
    /// </summary>
    private Cryptor cryptor;
    /// <summary>
    /// A non-public field, so `XmlSerializer` does not write it; the parameterless constructor
    /// leaves it null, and `ActivityIds` then throws.
    /// </summary>
    internal IQuizData quiz;

    public LrsData(IQuizData quiz) : this()
    {
        this.quiz = quiz;
    }

    public LrsData()
    {
    }

    [XmlElement("reportToLrs")]
    public bool ReportToLrs { get; set; }

    [XmlElement("endpoint")]
    public string Endpoint { get; set; }

    [XmlElement("username")]
    public string Username { get; set; }

    [XmlElement("password")]
    public string Password { get; set; }

    [XmlElement("configurationMode")]
    public LrsConfigurationMode ConfigurationMode { get; set; }

    [XmlElement("actorMode")]
    public LrsActorMode ActorMode { get; set; }

    [XmlElement("actorJavaScript")]
    public string ActorJavaScript { get; set; }

    [XmlElement("actorJavaScriptType")]
    public ActorJavaScriptType ActorJavaScriptType { get; set; }

    ICourseIds IXApiData.ActivityIds => this.quiz.XApiActivityIds;

    /// <summary>
    /// For example "bob" gives the UTF-8 bytes 62 6F 62, which encode to "Ym9i".
    /// </summary>
    string IXApiData.Username => string.IsNullOrEmpty(this.Username)
        ? null
        : Convert.ToBase64String(Encoding.GetBytes(this.Username));

    /// <summary>
    /// Decrypts first so the Base64 is taken from the plain password, not from the stored
    /// ciphertext.
    /// </summary>
    string IXApiData.Password => string.IsNullOrEmpty(this.Password)
        ? null
        : Convert.ToBase64String(Encoding.GetBytes(GetUnprotectedPassword()));

    bool IXApiData.ManualConfiguration => this.ConfigurationMode == LrsConfigurationMode.Manual;
    bool IXApiData.LrsEnabled => this.ReportToLrs;
    bool IXApiData.UseJavaScriptActor => this.ActorMode == LrsActorMode.JavaScript;

    private Cryptor Cryptor => this.cryptor ?? (this.cryptor = new Cryptor(CryptorPassword));

    /// <summary>
    /// Expects `Password` to be Base64 produced by `SetProtectedPassword`.
    /// </summary>
    internal string GetUnprotectedPassword()
    {
        return Encoding.GetString(Cryptor.Decrypt(Convert.FromBase64String(this.Password)));
    }

    /// <summary>
    /// Inverse of `GetUnprotectedPassword`: UTF-8 bytes, then encryption, then Base64.
    /// </summary>
    internal void SetProtectedPassword(string unProtectedPassword)
    {
        this.Password =
            Convert.ToBase64String(Cryptor.Encrypt(Encoding.GetBytes(unProtectedPassword)));
    }
}
