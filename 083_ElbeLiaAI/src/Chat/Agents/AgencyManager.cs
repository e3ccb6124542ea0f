using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Context;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// Holds the agencies the chat can use: the production agencies shipped inside the program as YAML
/// resources (ElbeLia.AI.Chat.Agencies.*.yaml) and the developer agencies kept as YAML files in
/// <see cref="DevAgencyDirectory"/>. It tracks the current agency and agent and tells listeners when
/// they change.
/// </summary>
internal sealed class AgencyManager : IAgencyManager
{
    private const string ProductionAgencyResourcePrefix = "ElbeLia.AI.Chat.Agencies.";
    private const string AgencyFileExtension = ".yaml";

    private readonly IContextProvider contextProvider;
    private Agency currentAgency;
    private Agent currentAgent;
    private bool isReady;

    public AgencyManager(IContextProvider contextProvider)
    {
        this.contextProvider = contextProvider;
        DevAgencyDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElbeLia", "AI", "Agencies");
    }

    public event EventHandler CurrentAgentChanged;
    public event EventHandler ReadyChanged;
    public event EventHandler CurrentAgencyChanged;

    public List<Agency> Agencies { get; private set; } = [];

    public Agency CurrentAgency
    {
        get => currentAgency;
        set
        {
            if (ReferenceEquals(currentAgency, value))
            {
                return;
            }

            currentAgency = value;
            CurrentAgencyChanged?.Invoke(this, EventArgs.Empty);
            // A new agency starts without an agent: triage picks one from it.
            CurrentAgent = null;
        }
    }

    public bool IsAgencyManagerReady
    {
        get => isReady;
        private set
        {
            if (isReady == value)
            {
                return;
            }

            isReady = value;
            ReadyChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public Agent CurrentAgent
    {
        get => currentAgent;
        set
        {
            if (ReferenceEquals(currentAgent, value))
            {
                return;
            }

            PreviousAgentName = currentAgent?.Name;
            currentAgent = value;
            CurrentAgentChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public string PreviousAgentName { get; private set; }

    public string DevAgencyDirectory { get; }

    public Agent GetKnownAgent(KnownAgent knownAgent) => CurrentAgency?.FindKnownAgent(knownAgent);

    public void SaveDevAgency(Agency agency, string replacedAgencyName = null)
    {
        Directory.CreateDirectory(DevAgencyDirectory);
        if (!string.IsNullOrEmpty(replacedAgencyName) && replacedAgencyName != agency.Name)
        {
            DeleteDevAgencyFile(replacedAgencyName);
        }

        var path = GetDevAgencyPath(agency.Name);
        File.WriteAllText(path, AgencyYamlSerializer.SerializeAgency(agency));
        agency.SourceFilePath = path;
    }

    public void DeleteDevAgencyFile(string agencyName)
    {
        var path = GetDevAgencyPath(agencyName);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public void ReloadAgencies()
    {
        var currentName = CurrentAgency?.Name;
        Agencies = [.. GetProductionAgencies(), .. LoadDevAgencies()];
        CurrentAgency = Agencies.FirstOrDefault(agency => agency.Name == currentName) ?? Agencies.FirstOrDefault();
        IsAgencyManagerReady = true;
    }

    public void SyncCurrentAgencyAfterEditor(Agency agency, bool agenciesReloaded)
    {
        if (!agenciesReloaded)
        {
            var index = Agencies.IndexOf(CurrentAgency);
            if (index >= 0)
            {
                Agencies[index] = agency;
            }

            CurrentAgency = agency;
            return;
        }

        ReloadAgencies();
        CurrentAgency =
            Agencies.FirstOrDefault(loaded => agency.SourceFilePath != null &&
                                              string.Equals(loaded.SourceFilePath, agency.SourceFilePath, StringComparison.OrdinalIgnoreCase))
            ?? Agencies.FirstOrDefault(loaded => loaded.Name == agency.Name)
            ?? CurrentAgency;
    }

    public List<Agency> GetProductionAgencies()
    {
        var assembly = Assembly.GetExecutingAssembly();
        var agencies = new List<Agency>();
        foreach (var resourceName in assembly.GetManifestResourceNames()
                     .Where(name => name.StartsWith(ProductionAgencyResourcePrefix, StringComparison.Ordinal) &&
                                    name.EndsWith(AgencyFileExtension, StringComparison.OrdinalIgnoreCase))
                     .OrderBy(name => name, StringComparer.Ordinal))
        {
            using var stream = assembly.GetManifestResourceStream(resourceName);
            using var reader = new StreamReader(stream!);
            if (AgencyYamlSerializer.DeserializeAgency(reader.ReadToEnd()) is { } agency)
            {
                agencies.Add(Initialize(agency));
            }
        }

        return agencies;
    }

    public bool UpdateCurrentAgentPrompt(string prompt, bool append)
    {
        if (CurrentAgent is not { } agent)
        {
            return false;
        }

        agent.Prompt = append ? agent.Prompt + prompt : prompt;
        return true;
    }

    public Task<Agency> GetInitialAgencyAsync()
    {
        if (!IsAgencyManagerReady)
        {
            ReloadAgencies();
        }

        return Task.FromResult(CurrentAgency);
    }

    public bool IsFeatureEnabled(AgencyFeature feature) => CurrentAgency?.Features?.Contains(feature) == true;

    public void ClearPreviousAgentName() => PreviousAgentName = null;

    public void RestoreCurrentAgentState(Agent agent, string previousAgentName)
    {
        CurrentAgent = agent;
        PreviousAgentName = previousAgentName;
    }

    private IEnumerable<Agency> LoadDevAgencies()
    {
        if (!Directory.Exists(DevAgencyDirectory))
        {
            yield break;
        }

        foreach (var path in Directory.GetFiles(DevAgencyDirectory, "*" + AgencyFileExtension).OrderBy(path => path, StringComparer.Ordinal))
        {
            if (AgencyYamlSerializer.DeserializeAgency(File.ReadAllText(path)) is { } agency)
            {
                agency.SourceFilePath = path;
                yield return Initialize(agency);
            }
        }
    }

    private Agency Initialize(Agency agency)
    {
        foreach (var agent in agency.Agents)
        {
            agent.Initialize(contextProvider);
        }

        return agency;
    }

    private string GetDevAgencyPath(string agencyName) =>
        Path.Combine(DevAgencyDirectory, string.Concat(agencyName.Split(Path.GetInvalidFileNameChars())) + AgencyFileExtension);
}
