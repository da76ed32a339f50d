/*
 * Holds a list of registered documents and an ordered set of ISimlAnalyzer rules, runs every rule
 * over every file, and keeps one AnalysisResult for each file that produced findings. Progress is
 * published through CurrentFileName and Status, which raise PropertyChanged, so a bound view can
 * follow a run. Files must be added with AddFile before StartAnalysis, and StopAnalysis only sets
 * a flag that the run checks between files and between rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using Melrono.Bot.Common.Analyzation.Analyzers;
using Melrono.Bot.Common.Interfaces;

namespace Melrono.Bot.Common.Analyzation
{
    /// <summary>
    /// As a Collection of rules, it can have analyzers added or removed before a run; StartAnalysis
    /// applies them in insertion order.
    /// </summary>
    public class SimlAnalyzer : Collection<ISimlAnalyzer>, INotifyPropertyChanged
    {
        private bool _isCancelling;
        private string _status;
        private string _currentFileName;
        private readonly List<AnalysisFile> _analysisFiles;
        private readonly List<AnalysisResult> _analysisResults;

        public SimlAnalyzer()
        {
            _analysisFiles = new List<AnalysisFile>();
            _analysisResults = new List<AnalysisResult>();

            Add(new DotTagAnalyzer());
            Add(new ColonTagAnalyzer());
            Add(new UnreachableTemplateAnalyzer());
            Add(new DuplicateThatTagAnalyzer());
            Add(new ListTagAnalyzer());
            Add(new WordTagAnalyzer());
            Add(new IrregularStarAnalyzer());
            Add(new PatternWildCardRepetitionAnalyzer());
            Add(new PriorityWildCardAnalyzer());
            Add(new MissingContextAnalyzer());
            Add(new DoubleSpaceAnalyzer());
            Add(new GotoAnalyzer());
            Add(new ReduntantRandomTagAnalyzer());
            Add(new UselessTagsAnalyzer());
            Add(new ConditionTagAnalyzer());
        }

        public void StartAnalysis()
        {
            // Results of an earlier run are discarded, and the cancel flag is reset so that a stop
            // requested before this call does not end this run.
            _analysisResults.Clear();
            _isCancelling = false;
            CurrentFileName = string.Empty;
            Status = "No files - no problems.";

            foreach (var analysisFile in _analysisFiles)
            {
                // The name is set before the cancel check, so after a stop it shows the file that
                // was skipped, not the last one analyzed.
                CurrentFileName = Path.GetFileName(analysisFile.FilePath);

                if (_isCancelling)
                {
                    return;
                }

                var analyses = new List<Analysis>();
                
                foreach (var simlAnalyzer in this)
                {
                    // Breaking here still lets the findings gathered so far for this file be
                    // stored below; the next file then returns early.
                    if (_isCancelling)
                    {
                        break;
                    }

                    var analysis = simlAnalyzer.Analyze(analysisFile);

                    foreach (var item in analysis)
                    {
                        // Analyzers leave FilePath unset, so it is stamped here; Status is
                        // overwritten by each non-empty message and ends on the last one found.
                        item.FilePath = analysisFile.FilePath;

                        if (!string.IsNullOrEmpty(item.Message))
                        {
                            Status = item.Message;
                        }
                    }

                    analyses.AddRange(analysis);
                }

                // skip files without analyses
                if (analyses.Count <= 0)
                {
                    continue;
                }

                var analysisResult = new AnalysisResult(analyses, analysisFile.Document, analysisFile.FilePath);
                AnalysisResults.Add(analysisResult);
            }
        }

        public string CurrentFileName
        {
            get { return _currentFileName; }
            set
            {
                _currentFileName = value;
                OnPropertyChanged("CurrentFileName");
            }
        }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public void StopAnalysis()
        {
            // A running analyzer is not interrupted; StartAnalysis reads the flag at its next
            // check.
            _isCancelling = true;
        }

        public void AddFile(string filePath, XDocument document)
        {
            var file = new AnalysisFile(this, filePath, document);
            _analysisFiles.Add(file);
        }

        public void AddFile(string filePath)
        {
            // SetLineInfo keeps source line positions on the loaded elements, so findings can
            // report line numbers.
            var document = XDocument.Load(filePath, LoadOptions.SetLineInfo);
            AddFile(filePath, document);
        }

        internal List<AnalysisFile> AnalysisFiles
        {
            get { return _analysisFiles; }
        }

        public List<AnalysisResult> AnalysisResults
        {
            get { return _analysisResults; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
