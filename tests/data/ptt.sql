-- Rows the 005 tests search: three treatment plans of three patients, their profit and acts.
TRUNCATE patient, planstatus, typedevis, plantinfo, plantprofit, plantdetails;
INSERT INTO planstatus VALUES (0, ''), (1, 'En cours'), (2, 'Terminé'), (3, 'Abandonné');
INSERT INTO typedevis VALUES (0, ''), (1, 'Prothèse'), (2, 'Implantologie'), (3, 'Orthodontie');
INSERT INTO patient VALUES (1, 'DURAND Paul'), (2, 'MARTIN Anne'), (3, 'PETIT Louis');
INSERT INTO plantinfo VALUES
  (1, 201, 1, 1, 'Réhabilitation', 1, 1, 20260110, 20260115, 20260115, 3000, 120, 100, 70, 200, 2630, 0, to_tsvector('gid_dict', 'bridge complet')),
  (2, 202, 2, 1, 'Implant molaire', 2, 2, 20260210, 20260212, 20260212, 2400, 90, 0, 0, 0, 2400, 2400, to_tsvector('gid_dict', 'implant et couronne')),
  (3, 203, 3, 2, 'Couronnes', 2, 1, 20260305, 20260305, 20260305, 1200, 60, 120, 84, 100, 896, 0, to_tsvector('gid_dict', 'couronne céramique'));
INSERT INTO plantprofit VALUES
  (1, 1800, 600, 400, 150, 50, 1200),
  (2, 1500, 500, 300, 100, 100, 900),
  (3, 700, 300, 200, 50, 50, 500);
INSERT INTO plantdetails VALUES
  (1, '11', 'HBLD036', 'Bridge céramique', 2000, 60, 42, 150, 1748, 0),
  (1, '12', 'HBLD038', 'Pilier de bridge', 1000, 40, 28, 50, 882, 0),
  (2, '36', 'LBLD010', 'Implant', 2400, 0, 0, 0, 2400, 2400),
  (3, '21', 'HBLD036', 'Couronne céramique', 1200, 120, 84, 100, 896, 0);
