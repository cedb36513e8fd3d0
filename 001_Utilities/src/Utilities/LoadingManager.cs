using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Threading;
using System.ComponentModel;

namespace Utilities
{
    /// <summary>
    /// Базовый класс загружаемых объектов для использования с LoadingManager
    /// </summary>
    public class LoadingManagerFilter
    {
        /// <summary>
        /// Номер загружаемой страницы
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Размер страницы
        /// </summary>
        public int PageLength { get; set; }
    }

    /// <summary>
    /// Класс ленивой подгрузки записей сущности Caller вместе с несколькими связанными объектами
    /// </summary>
    /// <typeparam name="TRes">Класс хранимого объекта (сущности)</typeparam>
    /// <typeparam name="TFilter">Класс фильтра сущности</typeparam>
    public class LoadingManager<TRes, TFilter> where TRes : class where TFilter : LoadingManagerFilter
    {
        /// <summary>
        /// Объект класса (метод, действие и т.д.), который вызвал механизм ленивого подгружения записей
        /// </summary>
        ILoadable caller;

        /// <summary>
        /// Метод получения страниц записей для ленивого подгружения
        /// </summary>
        GetResPageFunc<TFilter, string, TRes> getResultsPage { get; set; }

        /// <summary>
        /// Метод получения записей для ленивого подгружения (первая страница)
        /// </summary>
        GetResFunc<TFilter, bool, string, TRes> getResults { get; set; }

        /// <summary>
        /// Поток подгрузки записей из БД
        /// </summary>
        Thread lazyLoadingThread;

        /// <summary>
        /// Признак того, что загрузка записей завершена (успешно или с ошибкой)
        /// </summary>
        public bool AlreadyLoaded { get; private set; }

        #region Actions
        /// <summary>
        /// Действие обработки порции записей - инициализировать действие в вызывающем классе!
        /// </summary>
        public Action<List<TRes>> OnPageLoadedAction { get; set; }

        /// <summary>
        /// Действие обработки ошибки подгружения записей - инициализировать действие в вызывающем классе!
        /// </summary>
        public Action<string> OnErrorLoadingAction { get; set; }

        /// <summary>
        /// Действие по окончании подгрузки записей - инициализировать действие в вызывающем классе!
        /// </summary>
        public Action<int> OnLoadCompletedAction { get; set; }
        #endregion

        /// <summary>
        /// Размер страницы записей при подгрузке
        /// </summary>
        public int PageLength = 200;

        /// <summary>
        /// Конструктор класса ленивой подгрузки записей сущности TRes вместе с несколькими связанными объектами
        /// (загрузка записей выполняется по страницам).
        /// </summary>
        /// <param name="caller">Класс ILoadable - представляет класс, который вызвал подгружение записей</param>
        /// <param name="getPageFunc">Метод, получения страниц значений</param>
        public LoadingManager(ILoadable caller, GetResPageFunc<TFilter, string, TRes> getPageFunc)
        {
            // Each constructor sets exactly one loader. StartLoading pages when getResultsPage is
            // set and otherwise polls getResults.
            if (caller == null)
            {
                throw new Exception(
                    "Ошибка. Не определен вызывающий объект: значение caller не может быть = null");
            }
            if (getPageFunc == null)
            {
                throw new Exception(
                    "Ошибка. Не определен метод получения записей: значение getPageFunc не может быть = null");
            }
            this.caller = caller;
            this.getResultsPage = getPageFunc;
        }

        /// <summary>
        /// Конструктор класса ленивой подгрузки записей сущности TRes вместе с несколькими связанными объектами
        /// (загрузка записей в пустую коллекцию).
        /// </summary>
        /// <param name="caller">Вызывающий класс</param>
        /// <param name="getResults">Метод получения значений</param>
        public LoadingManager(ILoadable caller, GetResFunc<TFilter, bool, string, TRes> getResults)
        {
            if (caller == null)
            {
                throw new Exception(
                    "Ошибка. Не определен вызывающий объект: значение caller не может быть = null");
            }
            if (getResults == null)
            {
                throw new Exception(
                    "Ошибка. Не определен метод получения записей: значение getPageFunc не может быть = null");
            }
            this.caller = caller;
            this.getResults = getResults;
        }

        /// <summary>
        /// Метод постраничной подгрузки, если метод заполнения таблицы (getResultsPage) был инициализирован.
        /// </summary>
        private void LoadPages()
        {
            int pageNumber = 1;
            int recordCount = 0;
            string error;
            List<TRes> resPage;
            // If the caller's filter is not a TFilter, this is null. The next line then throws,
            // and StartLoading's handler reports it through OnError.
            TFilter filter = caller.GetFilter() as TFilter;

            do
            {
                // Pages are numbered from 1. PageLength is reread for each page.
                filter.Page = pageNumber++;
                filter.PageLength = PageLength;

                resPage = getResultsPage(filter, out error);

                // An error text or a null page ends loading through OnError only, so
                // OnLoadCompletedAction is not raised.
                if (!string.IsNullOrEmpty(error) || resPage == null)
                {
                    OnError(error);
                    lazyLoadingThread = null;
                    return;
                }

                // Loading stops after an empty or short page. With PageLength 200, pages of 200,
                // 200 and 37 mean three calls and a count of 437. When the total is an exact
                // multiple of 200, one extra call returns an empty page.
                recordCount += resPage.Count;
                if (resPage.Count > 0)
                {
                    OnPageLoaded(resPage);
                }

            } while (resPage.Count > 0 && resPage.Count == PageLength);

            OnAllLoaded(recordCount);
            lazyLoadingThread = null;
        }

        /// <summary>
        /// Метод, вызываемый, если метод заполнения таблицы (getResultsPage == null), или отсутствует обратная связь с вызывающим объектом.
        /// </summary>
        private void LoadAll()
        {
            List<TRes> resList;
            string error = null;
            // Polls every 5 seconds until getResults reports full loading. Every intermediate list
            // and the final list go to OnPageLoaded. The completion count is the final list's size
            // only.
            TimeSpan iterationTimeOut = new TimeSpan(0, 0, 5);
            bool isFullyLoaded = false;

            TFilter filter = caller.GetFilter() as TFilter;
            do
            {
                resList = getResults(filter, out isFullyLoaded, out error);

                if (!string.IsNullOrEmpty(error) || resList == null)
                {
                    OnError(error);
                    lazyLoadingThread = null;
                    return;
                }

                if (!isFullyLoaded)
                {
                    OnPageLoaded(resList);
                    Thread.Sleep(iterationTimeOut);
                }
            } while (!isFullyLoaded);

            OnPageLoaded(resList);
            OnAllLoaded(resList.Count);
            lazyLoadingThread = null;
        }

        protected virtual void OnPageLoaded(List<TRes> resPage)
        {
            if ( OnPageLoadedAction != null )
            {
                // Page handlers use the synchronous Invoke, so the loader thread waits while the
                // caller's thread processes each page. Error and completion use BeginInvoke and do
                // not wait. AlreadyLoaded can therefore be true before their handlers run.
                var si = caller as ISynchronizeInvoke;
                if ( si != null && si.InvokeRequired ) //если взаимодействие происходит в другом потоке
                {
                    si.Invoke(OnPageLoadedAction, new object[] {resPage});
                }
                else
                {
                    OnPageLoadedAction(resPage);
                }
            }
        }

        protected virtual void OnError(string error)
        {
            if ( OnErrorLoadingAction != null )
            {
                var si = caller as ISynchronizeInvoke;
                if (si != null && si.InvokeRequired) //если взаимодействие происходит в другом потоке
                {
                    si.BeginInvoke(OnErrorLoadingAction, new object[] { error });
                }
                else
                {
                    OnErrorLoadingAction(error);
                }
            }
            
            AlreadyLoaded = true;
        }

        protected virtual void OnAllLoaded(int count)
        {
            if ( OnLoadCompletedAction != null )
            {
                var si = caller as ISynchronizeInvoke;
                if (si != null && si.InvokeRequired) //если взаимодействие происходит в другом потоке
                {
                    si.BeginInvoke(OnLoadCompletedAction, new object[] { count });
                }
                else
                {
                    OnLoadCompletedAction(count);
                }
            }
            AlreadyLoaded = true;
        }

        /// <summary>
        /// Остановка потока подгрузки
        /// </summary>
        public void StopLoading()
        {
            // The field is read once because the loader thread sets it to null when it finishes.
            Thread thread = lazyLoadingThread;
            if (thread != null)
            {
                thread.Abort();
                lazyLoadingThread = null;
                // After a stop, AlreadyLoaded is false even if some pages were already delivered.
                AlreadyLoaded = false;
            }
        }

        /// <summary>
        /// Начать загрузку записей
        /// </summary>
        public void StartLoading()
        {
            // Any running loader is aborted before a new thread is created.
            StopLoading();
            AlreadyLoaded = false;

            // Ленивая подгрузка записей сущности Caller вместе с несколькими связанными объектами
            lazyLoadingThread = new Thread(delegate()
            {
                // A ThreadAbortException from StopLoading is caught without reporting. Other
                // exceptions are logged and passed to OnErrorLoadingAction as the message text.
                try
                {
                    if (getResultsPage != null)
                    {
                        LoadPages();
                    }
                    else
                    {
                        LoadAll();
                    }
                }
                catch (ThreadAbortException)
                {
                    //поймали прерывание потока
                    //ничего не делаем
                }
                catch (Exception ex)
                {
                    LoggerHelper.WriteException(ex);
                    OnError(ex.Message);
                    lazyLoadingThread = null;
                }
            });
            // As a background thread, the loader does not keep the process alive.
            lazyLoadingThread.IsBackground = true;
            lazyLoadingThread.Start();
        }

        /// <summary>
        /// Both delegates return a list and report failure through a non-empty error text or a null
        /// list.
        /// </summary>
        public delegate List<TResult> GetResFunc<TF, TB, TS, TResult>(TF filter, 
            out TB isFullyLoaded, out TS err);

        public delegate List<TResult> GetResPageFunc<TF, TS, TResult>(TF filter, out TS error);
    }

}
